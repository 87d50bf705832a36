/*
 * One polyline point: a category key and its vertical value.
 */
namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class Node
    {
        public string HorizontalKey { get; set; }

        public double VerticalValue { get; set; }
    }
}
