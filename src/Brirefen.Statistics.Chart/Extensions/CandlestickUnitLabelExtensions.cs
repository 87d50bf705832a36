/*
 * Turns candlestick unit labels into axis labels, with each text passed through the translation
 * provider. Value labels map one to one. Group labels collapse all units that share a group name
 * into one label, centred between the smallest and largest Value of that group, in order of first
 * appearance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brirefen.Statistics.Chart.Contract.Required;
using Brirefen.Statistics.Chart.Domain;

namespace Brirefen.Statistics.Chart.Extensions
{
    public static class CandlestickUnitLabelExtensions
    {
        public static IEnumerable<AxisLabel> GetValueLabels(this IEnumerable<CandlestickUnitLabel> unitLabels, IChartTranslationProvider chartTranslationProvider)
        {
            // Lazy: translation runs only when the result is enumerated, once per label.
            return unitLabels.Select((n) => new AxisLabel(chartTranslationProvider.GetTranslation(n.Tag), n.Value));
        }

        public static IEnumerable<AxisLabel> GetGroup2Labels(this IEnumerable<CandlestickUnitLabel> unitLabels, IChartTranslationProvider chartTranslationProvider)
        {
            var axisLabels = new List<AxisLabel>();
            // The source is enumerated only once here, although the list is scanned repeatedly
            // below. Each group comes from the list itself, so Min and Max never see an empty
            // sequence.
            var labels = unitLabels.ToList();
            foreach (var group2Label in labels.Select((n) => n.Group2).Distinct())
            {
                var min = labels.Where((n) => string.Equals(n.Group2, group2Label, StringComparison.Ordinal)).Select((n) => n.Value).Min();
                var max = labels.Where((n) => string.Equals(n.Group2, group2Label, StringComparison.Ordinal)).Select((n) => n.Value).Max();
                var translatedLabel = chartTranslationProvider.GetTranslation(group2Label);
                // Example: values 2, 5 and 9 in one group place its label at 5.5.
                axisLabels.Add(new AxisLabel(translatedLabel, (min + max) / 2.0));
            }
            return axisLabels;
        }

        public static IEnumerable<AxisLabel> GetGroup1Labels(this IEnumerable<CandlestickUnitLabel> unitLabels, IChartTranslationProvider chartTranslationProvider)
        {
            var axisLabels = new List<AxisLabel>();
            var labels = unitLabels.ToList();
            foreach (var group1Label in labels.Select((n) => n.Group1).Distinct())
            {
                // A null Group1 throws NullReferenceException here, whereas the Group2 variant
                // treats two nulls as equal.
                var min = labels.Where((n) => n.Group1.Equals(group1Label, StringComparison.Ordinal)).Select((n) => n.Value).Min();
                var max = labels.Where((n) => n.Group1.Equals(group1Label, StringComparison.Ordinal)).Select((n) => n.Value).Max();
                var translatedLabel = chartTranslationProvider.GetTranslation(group1Label);
                axisLabels.Add(new AxisLabel(translatedLabel, (min + max) / 2.0));
            }
            return axisLabels;
        }
    }
}
