/*
 * Pairs a yes/no flag with an integer id; when only the flag is passed, Id keeps the default value
 * 0.
 */
namespace Brirefen.Statistics.DataAccess.Contract.Domain
{
    public class ExistsResult
    {
        public bool Exists { get; }

        public int Id { get; }

        public ExistsResult(bool exists, int id = default(int))
        {
            Exists = exists;
            Id = id;
        }
    }
}
