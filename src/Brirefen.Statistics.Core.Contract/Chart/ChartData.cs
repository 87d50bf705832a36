/*
 * Holds what is shown for one statistic's chart: its descriptive texts, the drawable chart, its
 * tables and its unit choices. ChartDataConfig holds the options chosen for drawing it.
 */
using System.Collections.Generic;
using Brirefen.Statistics.Core.Contract.Domain;

namespace Brirefen.Statistics.Core.Contract.Chart
{
    public class ChartData
    {
        public string StatisticIdentifier { get; set; }

        public string SelectedFilterCriterias { get; set; }

        public string RemainingStatisticDescriptions { get; set; }

        public string FullStatisticDescriptions { get; set; }

        public string ChartDescription { get; set; }

        public string Title { get; set; }

        public string Characteristic { get; set; }

        public string BrirefenProduct { get; set; }

        public string ProcessSequenceTypeReport { get; set; }

        public string EditionRedVersion { get; set; }

        /// <summary>The drawable chart (a Chart.Contract IChart).</summary>
        public object Chart { get; set; }

        public ICollection<ChartTable> ChartTables { get; set; }

        public bool IsProvisional { get; set; }

        public IList<TranslatedItem> VerticalChartUnits { get; set; }

        /// <summary>
        /// Compared by value with the items of VerticalChartUnits, because TranslatedItem equality
        /// looks at both texts and not at the reference.
        /// </summary>
        public TranslatedItem SelectedVerticalChartUnit { get; set; }
    }

    public class ChartDataConfig
    {
        /// <summary>
        /// The vertical unit, given by name as a string.
        /// </summary>
        public string VerticalAxisUnit { get; set; }

        public bool ChartSliderEnabled { get; set; }

        /// <summary>
        /// Defaults to 1, so texts keep their size unless another factor is set.
        /// </summary>
        public float TextScaleFactor { get; set; } = 1;
    }
}
