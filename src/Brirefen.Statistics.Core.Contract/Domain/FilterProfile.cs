/*
 * Holds a saved filter profile's id, name, view mode and whether it is fully defined. ExistsResult
 * pairs an existence answer with an id.
 */
namespace Brirefen.Statistics.Core.Contract.Domain
{
    public class FilterProfile
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public EViewMode ViewMode { get; set; }

        public bool IsFullyDefined { get; set; }
    }

    public class ExistsResult
    {
        public ExistsResult(bool exists, int id)
        {
            Exists = exists;
            Id = id;
        }

        public bool Exists { get; }

        public int Id { get; }
    }
}
