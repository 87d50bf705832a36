/*
 * Reads values out of each Statistic's StatisticsDescription, either for one statistic or for a
 * whole collection. The collection getters take one description field, drop nulls through
 * WithoutNullValues, remove duplicates with Distinct and return a new list. The single-statistic
 * getters return the raw field, which may be null. The Has and Matches predicates test one
 * statistic against filter values using ordinal comparisons, and MatchesMaterialBlendFilterItem
 * passes its fineness test to MatchFineness.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brirefen.Statistics.Domain.Filters;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Domain.Extensions
{
    public static class StatisticExtensions
    {
        /// <summary>
        /// Neither deduplicated nor null-filtered: the list has one entry per statistic, and null
        /// headers are kept.
        /// </summary>
        public static IList<StatisticsApi.Models.StatisticHeader> GetStatisticHeaders(this IEnumerable<Statistic> statistics) => statistics.Select(c => c.StatisticHeader).ToList();

        /// <summary>
        /// Distinct uses default string equality, which is ordinal and case-sensitive, so values
        /// that differ only in case are both kept.
        /// </summary>
        public static IList<string> GetMaterialStateTypes(this IEnumerable<Statistic> statistics) => statistics.Select(c => c.StatisticsDescription).Select(c => c.MaterialStateType).WithoutNullValues().Distinct().ToList();

        public static string GetMaterialStateType(this Statistic statistic) => statistic.StatisticsDescription.MaterialStateType;

        public static IList<string> GetMaterialStateForms(this IEnumerable<Statistic> statistics) => statistics.Select(c => c.StatisticsDescription).Select(c => c.MaterialStateForm).WithoutNullValues().Distinct().ToList();

        public static string GetMaterialStateForm(this Statistic statistic) => statistic.StatisticsDescription.MaterialStateForm;

        /// <summary>
        /// Collects the blend parts of every statistic into one sequence. A material used in
        /// several statistics appears once: parts with yarn materials A, B and A, null give A and
        /// B.
        /// </summary>
        public static IList<string> GetRawMaterialTypes(this IEnumerable<Statistic> statistics) => statistics.Select(c => c.StatisticsDescription).Select(c => c.Blend).SelectMany(c => c.Parts).Select(c => c.Material).Select(c => c.YarnMaterial).WithoutNullValues().Distinct().ToList();

        /// <summary>
        /// Unlike the string getters, this has no Distinct and no null filter, so each part of each
        /// statistic is returned and repeated parts stay.
        /// </summary>
        public static IList<BlendPart> GetRawMaterialBlends(this IEnumerable<Statistic> statistics) => statistics.Select(c => c.StatisticsDescription).Select(c => c.Blend).SelectMany(c => c.Parts).ToList();

        public static IList<BlendPart> GetRawMaterialBlends(this Statistic statistic) => statistic.StatisticsDescription.Blend.Parts;

        public static IList<string> GetRawMaterialProcessTypes(this IEnumerable<Statistic> statistics) => statistics.Select(c => c.StatisticsDescription).Select(c => c.Blend).SelectMany(c => c.Parts).Select(c => c.Material).Select(c => c.RawMaterialProcessType).WithoutNullValues().Distinct().ToList();

        public static IList<string> GetFinishings(this IEnumerable<Statistic> statistics) => statistics.Select(c => c.StatisticsDescription).Select(c => c.Finishing).WithoutNullValues().Distinct().ToList();

        public static IList<string> GetBrirefenProducts(this IEnumerable<Statistic> statistics) => statistics.Select(c => c.StatisticsDescription).Select(c => c.BrirefenProduct).WithoutNullValues().Distinct().ToList();

        public static string GetBrirefenProduct(this Statistic statistic) => statistic.StatisticsDescription.BrirefenProduct;

        public static IList<string> GetBrirefenProductCharacteristics(this IEnumerable<Statistic> statistics) => statistics.Select(c => c.StatisticsDescription).Select(c => c.BrirefenProductCharacteristic).WithoutNullValues().Distinct().ToList();

        /// <summary>
        /// Reuses the collection overload on a one-element list, so the result is empty when the
        /// characteristic is null and has one entry otherwise.
        /// </summary>
        public static IList<string> GetBrirefenProductCharacteristics(this Statistic statistics) => GetBrirefenProductCharacteristics(new List<Statistic> { statistics });

        public static IList<string> GetFabricApplications(this IEnumerable<Statistic> statistics) => statistics.Select(c => c.StatisticsDescription).Select(c => c.FabricApplication).WithoutNullValues().Distinct().ToList();

        public static string GetFabricApplication(this Statistic statistic) => statistic.StatisticsDescription.FabricApplication;

        public static IList<string> GetDimensionDefinitions(this IEnumerable<Statistic> statistics) => statistics.Select(c => c.StatisticsDescription).Select(c => c.DimensionDefinition).WithoutNullValues().Distinct().ToList();

        public static string GetDimensionDefinition(this Statistic statistic) => statistic.StatisticsDescription.DimensionDefinition;

        public static IList<string> GetYarnApplications(this IEnumerable<Statistic> statistics) => statistics.Select(c => c.StatisticsDescription).Select(c => c.YarnApplication).WithoutNullValues().Distinct().ToList();

        public static string GetYarnApplication(this Statistic statistic) => statistic.StatisticsDescription.YarnApplication;

        /// <summary>
        /// Each description holds several sample origins, and the regions of all of them, across
        /// all statistics, are flattened before deduplication.
        /// </summary>
        public static IList<string> GetRegions(this IEnumerable<Statistic> statistics) => statistics.Select(c => c.StatisticsDescription).SelectMany(c => c.OriginOfSamples).Select(c => c.Region).WithoutNullValues().Distinct().ToList();

        public static IList<string> GetProcessSequenceTypes(this IEnumerable<Statistic> statistics) => statistics.Select(c => c.StatisticsDescription).Select(c => c.ProcessSequenceType).WithoutNullValues().Distinct().ToList();

        /// <summary>
        /// Ordinal and case-sensitive; a null argument matches only a statistic whose
        /// characteristic is also null.
        /// </summary>
        public static bool HasBrirefenProductCharacteristic(this Statistic statistic, string brirefenProductCharacteristic) => string.Equals(statistic.StatisticsDescription.BrirefenProductCharacteristic, brirefenProductCharacteristic, StringComparison.Ordinal);

        /// <summary>
        /// True when at least one blend part has the process type, and false for a statistic that
        /// has no parts.
        /// </summary>
        public static bool HasRawMaterialProcessType(this Statistic statistic, string rawMaterialProcessType) => statistic.StatisticsDescription.Blend.Parts.Any(c => string.Equals(c.Material.RawMaterialProcessType, rawMaterialProcessType, StringComparison.Ordinal));

        /// <summary>
        /// A statistic matches when a single blend part meets every criterion: yarn material,
        /// fineness, process type and percentage. Criteria met by different parts do not combine
        /// into a match.
        /// </summary>
        public static bool MatchesMaterialBlendFilterItem(this Statistic statistic, MaterialBlendFilterItem materialBlendFilterItem)
        {
            return statistic.StatisticsDescription.Blend.Parts.Any(blendPart =>
            {
                // A null YarnMaterial in the filter matches any material; otherwise the comparison
                // is ordinal and case-sensitive.
                if (materialBlendFilterItem.YarnMaterial == null || materialBlendFilterItem.YarnMaterial.Equals(blendPart.Material.YarnMaterial, StringComparison.Ordinal))
                {
                    if (MatchFineness(blendPart, materialBlendFilterItem))
                    {
                        if (materialBlendFilterItem.RawMaterialProcessType == null || materialBlendFilterItem.RawMaterialProcessType.Equals(blendPart.Material.RawMaterialProcessType, StringComparison.Ordinal))
                        {
                            // Both bounds are inclusive. For example, a filter of 30 matches a
                            // part whose range is 20–50 but not one whose range is 10–25.
                            if ((materialBlendFilterItem.BlendPercentage >= blendPart.PartPercentMin)
                                && (materialBlendFilterItem.BlendPercentage <= blendPart.PartPercentMax))
                            {
                                return true;
                            }

                            // A null percentage does not pass the range comparisons above, so this
                            // check makes it match a part of any percentage.
                            if (materialBlendFilterItem.BlendPercentage == null)
                            {
                                return true;
                            }
                        }
                    }
                }

                // Reached when any criterion fails. Any returns false if no part gets this far,
                // including when the blend has no parts.
                return false;
            });
        }

        /// <summary>
        /// Compares the part's maximum fineness with the filter's value using the filter's
        /// operator. Undefined accepts every part, and an operator value not listed here leaves the
        /// result false, so no part can match.
        /// </summary>
        private static bool MatchFineness(BlendPart blendPart, MaterialBlendFilterItem materialBlendFilterItem)
        {
            bool matchesFineness = false;

            switch (materialBlendFilterItem.Operator)
            {
                case EDomainOperator.LessThanOrEqual:
                    // With a maximum of 1.5 and a filter of 1.7, this case gives true, while
                    // GreaterThan would give false.
                    matchesFineness = blendPart.Material.FinenessMaxDtex <= materialBlendFilterItem.FinenessDtex;
                    break;
                case EDomainOperator.Equal:
                    matchesFineness = blendPart.Material.FinenessMaxDtex == materialBlendFilterItem.FinenessDtex;
                    break;
                case EDomainOperator.GreaterThan:
                    matchesFineness = blendPart.Material.FinenessMaxDtex > materialBlendFilterItem.FinenessDtex;
                    break;
                case EDomainOperator.Undefined:
                    matchesFineness = true;
                    break;
            }

            return matchesFineness;
        }

        /// <summary>
        /// Every string collection getter calls this before Distinct, so missing fields never
        /// appear in the results.
        /// </summary>
        private static IEnumerable<string> WithoutNullValues(this IEnumerable<string> values) => values.Where(c => c != null);
    }
}
