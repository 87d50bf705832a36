/*
 * A named set of serialized filters that belongs to a user, with a view mode, a flag marking the
 * current profile and a flag for whether the profile is fully defined.
 */
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain
{
    public class FilterProfile
    {
        public int                  Id                  { get; set; }
        public string               Name                { get; set; }
        public string               UserId              { get; set; }
        public bool                 IsCurrent           { get; set; }
        public EDomainViewMode      ViewMode            { get; set; }
        public bool                 IsFullyDefined      { get; set; }
        public IList<Filter>        Filters             { get; set; }
    }
}
