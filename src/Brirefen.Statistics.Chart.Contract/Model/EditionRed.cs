/*
 * Edition identified only by its year of publication.
 */
namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class EditionRed
    {
        public int YearOfPublication { get; set; }
    }
}
