/*
 * Configures a report as a list of statistics, each an id with its chart data, plus whether charts
 * are shown instead of tables.
 */
using System.Collections.Generic;
using Brirefen.Statistics.Core.Contract.Chart;

namespace Brirefen.Statistics.Core.Contract.Domain
{
    public class ReportConfig
    {
        public IList<ReportStatisticConfig> Statistics { get; } = new List<ReportStatisticConfig>();

        public bool ShowChartsInsteadOfTables { get; set; }
    }

    public class ReportStatisticConfig
    {
        public string StatisticId { get; set; }

        public ChartData ChartData { get; set; }
    }
}
