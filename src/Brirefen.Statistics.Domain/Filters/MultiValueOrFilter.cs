using System.Collections.Generic;

namespace Brirefen.Statistics.Domain.Filters
{
    /// <summary>
    /// represents filter which can contain multiple values which will be filtered by using the logical "or" operator.
    /// </summary>
    public class MultiValueOrFilter
    {
        /// <summary>
        /// gets or sets filter values
        /// </summary>
        public IList<string> Values { get; set; }
    }
}
