using System.Collections.Generic;
using Brirefen.Statistics.Core.Contract.Domain;

namespace Brirefen.Statistics.Mobile.Extensions
{
    /// <summary>
    /// Provides the navigation information of EViewMode {<see cref="EViewMode"/>}.
    /// </summary>
    public static class EViewModeExtensions
    {
        /// <summary>
        /// Gets the navigation page.
        /// </summary>
        /// <param name="viewMode">View mode.</param>
        /// <returns>Page identifier.</returns>
        public static string GetPage(this EViewMode viewMode)
        {
            // ChartAndTable and Processing share the Chart page. Any other view mode throws
            // KeyNotFoundException. The dictionary is built anew on each call.
            return new Dictionary<EViewMode, string>
                       {
                           { EViewMode.ChartAndTable, "Chart" },
                           { EViewMode.Processing, "Chart" },
                           { EViewMode.InteractiveTable, "InteractiveTable" }
                       }[viewMode];
        }
    }
}
