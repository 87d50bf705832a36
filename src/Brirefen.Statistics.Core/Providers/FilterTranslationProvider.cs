/*
 * Builds translated, human-readable summaries of filter criteria, either from the user's current
 * filter selection or from the attributes of a given Statistic. Both paths work the same way:
 * collect one translated text per EFilterType into a dictionary, drop the types that the statistic
 * filter selection provider does not offer, then join what is left in the order given by the
 * ordering service. Material blends get their own text, built from four component lists (material
 * type, percentage, process type, fineness) that GetBlendText joins into one string. The blend
 * lists are filled one entry per blend, in the order returned by the ordering service, so that
 * values line up by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Extensions;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Services;
using Brirefen.Statistics.Domain.Extensions;
using Brirefen.Statistics.Domain.StatisticsApi.Models;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Units;
using IFilterService = Brirefen.Statistics.Core.Contract.Services.IFilterService;

namespace Brirefen.Statistics.Core.Providers
{
    public class FilterTranslationProvider : IFilterTranslationProvider
    {
        /// <summary>
        /// Separates whole filter texts in the final summary, and the component groups inside one
        /// blend text.
        /// </summary>
        private const string FilterTextSeparator = ", ";
        /// <summary>
        /// Separates the per-blend values inside one blend component group, e.g.
        /// "Cotton/Polyester".
        /// </summary>
        private const string BlendFilterTextSeparator = "/";
        private readonly IFilterService filterService;
        private readonly ITranslationProvider translationProvider;
        private readonly IStatisticFilterSelectionProvider statisticFilterSelectionProvider;
        private readonly IOrderingService orderingService;
        private readonly IUserSettingsService userSettingsService;

        public FilterTranslationProvider(
            IFilterService filterService,
            ITranslationProvider translationProvider,
            IStatisticFilterSelectionProvider statisticFilterSelectionProvider,
            IOrderingService orderingService,
            IUserSettingsService userSettingsService)
        {
            // Each dependency is passed to Guard.ArgumentNotNull before it is stored; all five are
            // used by the public methods.
            Guard.ArgumentNotNull(filterService, "filterService");
            Guard.ArgumentNotNull(translationProvider, "translationProvider");
            Guard.ArgumentNotNull(statisticFilterSelectionProvider, "statisticFilterSelectionProvider");
            Guard.ArgumentNotNull(orderingService, "orderingService");
            Guard.ArgumentNotNull(userSettingsService, "userSettingsService");

            this.filterService = filterService;
            this.translationProvider = translationProvider;
            this.statisticFilterSelectionProvider = statisticFilterSelectionProvider;
            this.orderingService = orderingService;
            this.userSettingsService = userSettingsService;
        }

        /// <summary>
        /// Describes the user's current filter selection. Each filter type that has a value adds
        /// one entry, so Dictionary.Add never meets a duplicate key. Returns string.Empty, not
        /// null, when nothing remains after disabled types are removed.
        /// </summary>
        public async Task<string> TranslateFilterCriteriaTextAsync()
        {
            var materialBlendFilter
                = await filterService.GetMaterialBlendFilterAsync(EFilterType.RawMaterialBlendRatio).ConfigureAwait(false);
            var materialStateType
                = await filterService.GetSingleFilterAsync(EFilterType.MaterialStateType).ConfigureAwait(false);
            var materialStateForm
                = await filterService.GetSingleFilterAsync(EFilterType.MaterialStateForm).ConfigureAwait(false);
            var yarnApplication
                = await filterService.GetSingleFilterAsync(EFilterType.YarnApplication).ConfigureAwait(false);
            var fabricApplication
                = await filterService.GetSingleFilterAsync(EFilterType.FabricApplication).ConfigureAwait(false);
            var brirefenProduct
                = await filterService.GetSingleFilterAsync(EFilterType.BrirefenProduct).ConfigureAwait(false);

            var texts = new Dictionary<EFilterType, string>();
            // The blend entry is added only when GetBlendFilterTextAsync returns non-empty text,
            // so a blend filter whose items set no component adds nothing.
            if (materialBlendFilter != null)
            {
                var filterText = await GetBlendFilterTextAsync(materialBlendFilter).ConfigureAwait(false);
                if (!string.IsNullOrEmpty(filterText))
                {
                    texts.Add(EFilterType.RawMaterialBlendRatio, string.Join(FilterTextSeparator, filterText));
                }
            }

            if (materialStateType != null)
            {
                texts.Add(
                    EFilterType.MaterialStateType,
                    translationProvider.GetMaterialStateTypeTranslation(materialStateType));
            }

            if (materialStateForm != null)
            {
                texts.Add(
                    EFilterType.MaterialStateForm,
                    translationProvider.GetMaterialStateFormTranslation(materialStateForm));
            }

            if (yarnApplication != null)
            {
                texts.Add(
                    EFilterType.YarnApplication,
                    translationProvider.GetYarnApplicationTranslation(yarnApplication));
            }

            if (fabricApplication != null)
            {
                texts.Add(
                    EFilterType.FabricApplication,
                    translationProvider.GetFabricApplicationTranslation(fabricApplication));
            }

            if (brirefenProduct != null)
            {
                texts.Add(
                    EFilterType.BrirefenProduct,
                    translationProvider.GetBrirefenProductTranslation(brirefenProduct));
            }

            // The keys are materialised with ToList before removal; removing entries while
            // enumerating the dictionary itself would throw.
            var possibleFilters = await statisticFilterSelectionProvider.GetPossibleFiltersAsync().ConfigureAwait(false);

            // ignore disabled ones
            texts.Select(c => c.Key).Where(c => !possibleFilters.Contains(c)).ToList().ForEach(c => texts.Remove(c));

            if (!texts.Any())
            {
                return string.Empty;
            }

            // Types that are missing from this order list are dropped from the output by
            // OrderTextsAccordingToFilterType.
            var filterTypeOrder = await orderingService.GetFilterTypeOrderAsync().ConfigureAwait(false);

            return OrderTextsAccordingToFilterType(texts, filterTypeOrder);
        }

        /// <summary>
        /// Builds the blend text from the filter's own items. A component is shown when at least
        /// one item sets it (Any). Once shown, every item adds an entry, using the "not specified"
        /// translation where its own value is missing, so the slashes in each group stay aligned
        /// with the blend order.
        /// </summary>
        private async Task<string> GetBlendFilterTextAsync(MaterialBlendFilter materialBlendFilter)
        {
            // raw material type
            var rawMaterialTypes = new List<string>();

            // blending percentage
            var rawMaterialBlendPercentages = new List<string>();

            // raw material process type
            var rawMaterialProcessTypes = new List<string>();

            // min/max fineness
            var rawMaterialFinenesses = new List<string>();

            // get fiber fineness unit to use for serialization
            var userSettings = await userSettingsService.GetUnitSettingsAsync().ConfigureAwait(false);
            // Fineness is stored in dtex and converted to the fiber fineness unit from the user's
            // unit settings before display.
            var targetUnit = userSettings.UnitSettingFiberFineness;

            var isAnyMaterialSet = materialBlendFilter.MaterialBlends.Any(c => c.YarnMaterial != null);
            var isAnyBlendPercentageSet = materialBlendFilter.MaterialBlends.Any(c => c.BlendPercentage != null);
            var isAnyProcessTypeSet = materialBlendFilter.MaterialBlends.Any(c => c.RawMaterialProcessType != null);
            // A fineness counts as set when the operator is defined, not when FinenessDtex has a
            // value. An item with an operator but no FinenessDtex therefore shows the "not
            // specified" text.
            var isAnyFinenessSet = materialBlendFilter.MaterialBlends.Any(c => c.Operator != ECoreOperator.Undefined);

            var notSpecifiedText
                = translationProvider.GetApplicationTranslation("Filter_RawMaterialBlend_NotSpecified");

            // Used to sort the material blend filter items
            var orderedMaterialBlends =
                await orderingService.OrderMaterialBlendFilterItemsAsync(materialBlendFilter.MaterialBlends)
                    .ConfigureAwait(false);

            // Items are processed in the order returned by OrderMaterialBlendFilterItemsAsync, and
            // that order decides the left-to-right order inside each slash-joined group.
            foreach (var materialBlend in orderedMaterialBlends)
            {
                if (isAnyMaterialSet)
                {
                    var materialTypeText = materialBlend.YarnMaterial != null
                        ? translationProvider.GetRawMaterialTypeTranslation(materialBlend.YarnMaterial)
                        : notSpecifiedText;
                    rawMaterialTypes.Add(materialTypeText);
                }

                if (isAnyBlendPercentageSet)
                {
                    // Example: items with 60 and 40 give "60%" and "40%", which GetBlendText later
                    // joins as "60%/40%".
                    rawMaterialBlendPercentages.Add($"{materialBlend.BlendPercentage}%");
                }

                if (isAnyProcessTypeSet)
                {
                    var processTypeText = materialBlend.RawMaterialProcessType != null
                        ? translationProvider.GetRawMaterialProcessTypeTranslation(materialBlend.RawMaterialProcessType)
                        : notSpecifiedText;
                    rawMaterialProcessTypes.Add(processTypeText);
                }

                if (isAnyFinenessSet)
                {
                    var finenessText = notSpecifiedText;
                    if (materialBlend.FinenessDtex != null)
                    {
                        // The number is converted, then written straight after the translated
                        // operator and before the translated unit name, with no spaces.
                        var fineness = new Tex(materialBlend.FinenessDtex.Value, TexUnit.Dtex)
                            .ConvertTo(targetUnit);
                        var unitName = translationProvider.GetUnitTranslation(targetUnit.Name);
                        var @operator = translationProvider.GetOperatorTranslation(materialBlend.Operator);
                        finenessText = $"{@operator}{fineness}{unitName}";
                    }

                    rawMaterialFinenesses.Add(finenessText);
                }
            }

            return GetBlendText(rawMaterialTypes, rawMaterialBlendPercentages, rawMaterialProcessTypes, rawMaterialFinenesses);
        }

        /// <summary>
        /// Joins the four component lists into "types, percentages, process types, finenesses",
        /// leaving out any group that is empty. Null and empty entries are skipped. Material types
        /// and percentages keep duplicates, so they stay in step with each blend position. Process
        /// types and finenesses are deduplicated. For example, a process type list of A, A gives
        /// "A" and not "A/A".
        /// </summary>
        private static string GetBlendText(
            IEnumerable<string> rawMaterialTypes,
            IEnumerable<string> rawMaterialBlendPercentages,
            IEnumerable<string> rawMaterialProcessTypes,
            IList<string> rawMaterialFinenesses)
        {
            var materialBlendTexts = new List<string>();
            var materialTypes = rawMaterialTypes.Where(c => !string.IsNullOrEmpty(c)).ToList();
            if (materialTypes.Any())
            {
                materialBlendTexts.Add(string.Join(BlendFilterTextSeparator, materialTypes));
            }

            var blendPercentages = rawMaterialBlendPercentages.Where(c => !string.IsNullOrEmpty(c)).ToList();
            if (blendPercentages.Any())
            {
                materialBlendTexts.Add(string.Join(BlendFilterTextSeparator, blendPercentages));
            }

            var processTypes = rawMaterialProcessTypes.Where(c => !string.IsNullOrEmpty(c)).Distinct().ToList();
            if (processTypes.Any())
            {
                materialBlendTexts.Add(string.Join(BlendFilterTextSeparator, processTypes));
            }

            var finenesSes = rawMaterialFinenesses.Where(c => !string.IsNullOrEmpty(c)).Distinct().ToList();
            if (finenesSes.Any())
            {
                materialBlendTexts.Add(string.Join(BlendFilterTextSeparator, finenesSes));
            }

            return string.Join(FilterTextSeparator, materialBlendTexts);
        }

        /// <summary>
        /// Walks filterTypeOrder rather than the dictionary, so the output follows the configured
        /// order. Example: texts {MaterialStateType: "Raw", YarnApplication: "Knitting"} with order
        /// [YarnApplication, MaterialStateType] gives "Knitting, Raw".
        /// </summary>
        private static string OrderTextsAccordingToFilterType(
            IReadOnlyDictionary<EFilterType, string> texts,
            IList<EFilterType> filterTypeOrder)
        {
            var orderedTexts = new List<string>();
            foreach (var filterType in filterTypeOrder)
            {
                if (texts.ContainsKey(filterType))
                {
                    orderedTexts.Add(texts[filterType]);
                }
            }

            return string.Join(FilterTextSeparator, orderedTexts);
        }

        /// <summary>
        /// Describes only what the statistic adds beyond the current selection. Every filter type
        /// that has an active filter is ignored, except the blend ratio. The blend text itself then
        /// leaves out components the blend filter already covers, because showFullBlend is false.
        /// </summary>
        public async Task<string> GetRemainingStatisticDescriptionsByStatisticAsync(Statistic statistic)
        {
            // ignore filters selected by statistic
            var filterTypes = await GetFilterTypesAsync().ConfigureAwait(false);

            // never ignore material blends
            filterTypes = filterTypes.Where(c => c != EFilterType.RawMaterialBlendRatio);

            return await GetStatisticDescriptionsAsync(statistic, filterTypes, false).ConfigureAwait(false);
        }

        /// <summary>
        /// Describes every attribute of the statistic, with the full blend text.
        /// withoutBrirefenProduct adds that one type to the ignore list.
        /// </summary>
        public async Task<string> GetFullStatisticDescriptionByStatisticAsync(Statistic statistic, bool withoutBrirefenProduct = false)
        {
            var typesToIgnore = new List<EFilterType>();

            if (withoutBrirefenProduct)
            {
                typesToIgnore.Add(EFilterType.BrirefenProduct);
            }

            return await GetStatisticDescriptionsAsync(statistic, typesToIgnore, true).ConfigureAwait(false);
        }

        /// <summary>
        /// Reads the statistic's attributes through its extension getters and builds one text per
        /// non-empty attribute. Unlike the filter criteria text, this also includes
        /// DimensionDefinition. Types to ignore are then removed, followed by types that are not
        /// possible for this statistic. Returns null rather than an empty string when nothing is
        /// left.
        /// </summary>
        private async Task<string> GetStatisticDescriptionsAsync(Statistic statistic, IEnumerable<EFilterType> filterTypesToIgnore, bool showFullBlend)
        {
            var materialBlends = statistic.GetRawMaterialBlends();

            // Used to sort the material blends
            materialBlends = await orderingService.OrderBlendPartsAsync(materialBlends).ConfigureAwait(false);
           
            var materialStateType = statistic.GetMaterialStateType();
            var materialStateForm = statistic.GetMaterialStateForm();
            var yarnApplication = statistic.GetYarnApplication();
            var fabricApplication = statistic.GetFabricApplication();
            var brirefenProduct = statistic.GetBrirefenProduct();
            var dimensionDefinition = statistic.GetDimensionDefinition();

            var texts = new Dictionary<EFilterType, string>();

            // The blend parts are sorted before GetBlendTextAsync runs, because that method keeps
            // the order it is given.
            if (materialBlends.Any())
            {
                var filterText = await GetBlendTextAsync(materialBlends, showFullBlend).ConfigureAwait(false);
                if (!string.IsNullOrEmpty(filterText))
                {
                    texts.Add(EFilterType.RawMaterialBlendRatio, filterText);
                }
            }

            if (!string.IsNullOrEmpty(materialStateType))
            {
                texts.Add(
                    EFilterType.MaterialStateType,
                    translationProvider.GetMaterialStateTypeTranslation(materialStateType));
            }

            if (!string.IsNullOrEmpty(materialStateForm))
            {
                texts.Add(
                    EFilterType.MaterialStateForm,
                    translationProvider.GetMaterialStateFormTranslation(materialStateForm));
            }

            if (!string.IsNullOrEmpty(yarnApplication))
            {
                texts.Add(
                    EFilterType.YarnApplication,
                    translationProvider.GetYarnApplicationTranslation(yarnApplication));
            }

            if (!string.IsNullOrEmpty(fabricApplication))
            {
                texts.Add(
                    EFilterType.FabricApplication,
                    translationProvider.GetFabricApplicationTranslation(fabricApplication));
            }

            if (!string.IsNullOrEmpty(brirefenProduct))
            {
                texts.Add(
                    EFilterType.BrirefenProduct,
                    translationProvider.GetBrirefenProductTranslation(brirefenProduct));
            }

            if (!string.IsNullOrEmpty(dimensionDefinition))
            {
                texts.Add(
                    EFilterType.DimensionDefinition,
                    translationProvider.GetDimensionDefinitionTranslation(dimensionDefinition));
            }

            // Removing a key that was never added has no effect, so the ignore list may name types
            // this statistic lacks.
            foreach (var filterType in filterTypesToIgnore)
            {
                texts.Remove(filterType);
            }

            // Uses the filters possible for this statistic, not the general list used by
            // TranslateFilterCriteriaTextAsync.
            var possibleFilters = await statisticFilterSelectionProvider.GetPossibleFiltersByStatisticAsync(statistic).ConfigureAwait(false);

            // ignore disabled ones
            texts.Select(c => c.Key).Where(c => !possibleFilters.Contains(c)).ToList().ForEach(c => texts.Remove(c));

            if (!texts.Any())
            {
                return null;
            }

            var filterTypeOrder = await orderingService.GetFilterTypeOrderAsync().ConfigureAwait(false);

            return OrderTextsAccordingToFilterType(texts, filterTypeOrder);
        }

        /// <summary>
        /// Builds the blend text from the statistic's blend parts. With showFullBlend false, a
        /// component is left out when every item of the current blend filter sets it. These flags
        /// use All, not Any. An existing filter with an empty MaterialBlends list makes every flag
        /// true, while a null filter makes every flag false.
        /// </summary>
        private async Task<string> GetBlendTextAsync(IList<BlendPart> materialBlends, bool showFullBlend)
        {
            // raw material type
            var rawMaterialTypes = new List<string>();

            // blending percentage
            var rawMaterialBlendPercentages = new List<string>();

            // raw material process type
            var rawMaterialProcessTypes = new List<string>();

            // min/max fineness
            var rawMaterialFinenesses = new List<string>();

            // get fiber fineness unit to use for serialization
            var userSettings = await userSettingsService.GetUnitSettingsAsync().ConfigureAwait(false);
            var targetUnit = userSettings.UnitSettingFiberFineness;

            // if filter set and it applies to all blends show in filter type
            var materialBlendFilter = await filterService.GetMaterialBlendFilterAsync(EFilterType.RawMaterialBlendRatio).ConfigureAwait(false);
            // if filter is set but does not apply for some blends fall back to blend from 
            // statistics api in order to not confuse the user!
            var isAnyMaterialSet = materialBlendFilter != null && materialBlendFilter.MaterialBlends.All(c => c.YarnMaterial != null);
            var isAnyBlendPercentageSet = materialBlendFilter != null && materialBlendFilter.MaterialBlends.All(c => c.BlendPercentage != null);
            var isAnyProcessTypeSet = materialBlendFilter != null && materialBlendFilter.MaterialBlends.All(c => c.RawMaterialProcessType != null);
            var isAnyFinenessSet = materialBlendFilter != null && materialBlendFilter.MaterialBlends.All(c => c.Operator != ECoreOperator.Undefined);

            foreach (var materialBlend in materialBlends)
            {
                // Every part adds its translated material type, so the types line up with the
                // percentages that follow.
                if (!isAnyMaterialSet || showFullBlend)
                {
                    rawMaterialTypes.Add(
                        translationProvider.GetRawMaterialTypeTranslation(materialBlend.Material.YarnMaterial));
                }

                if (!isAnyProcessTypeSet || showFullBlend)
                {
                    // Null is added for a part with no process type to keep the positions.
                    // GetBlendText then drops the nulls and deduplicates the rest.
                    rawMaterialProcessTypes.Add(
                        materialBlend.Material.RawMaterialProcessType != null
                            ? translationProvider.GetRawMaterialProcessTypeTranslation(
                                materialBlend.Material.RawMaterialProcessType)
                            : null);
                }

                if (!isAnyBlendPercentageSet || showFullBlend)
                {
                    // Percentages are resolved in this order: the filter item whose material
                    // matches exactly (ordinal), then the single filter item that has no material,
                    // then the statistic's own min/max range. SingleOrDefault throws if two filter
                    // items name the same material.
                    var matchingBlendFilter =
                        materialBlendFilter?.MaterialBlends.SingleOrDefault(
                            c => string.Equals(c.YarnMaterial, materialBlend.Material.YarnMaterial, StringComparison.Ordinal));

                    if (matchingBlendFilter?.BlendPercentage != null)
                    {
                        rawMaterialBlendPercentages.Add($"{matchingBlendFilter.BlendPercentage}%");
                    }
                    else
                    {
                        // not blend filter selected or material does not apply for blend filter
                        var nonTypeFilter =
                            materialBlendFilter?.MaterialBlends.Where(c => c.YarnMaterial == null).ToList();
                        // A material-less filter item is used only when it is the only such item.
                        // Two or more of them fall through to the statistic's own range.
                        var typeLessBlendPercentage =
                            nonTypeFilter != null && nonTypeFilter.Count == 1
                                ? nonTypeFilter.Single()
                                .BlendPercentage
                                : null;

                        if (typeLessBlendPercentage != null)
                        {
                            rawMaterialBlendPercentages.Add($"{typeLessBlendPercentage}%");
                        }
                        else
                        {
                            // Example: min 30 and max 50 give "30-50%", min = max = 40 gives
                            // "40%", and min 100 gives "100%". A min above 100 adds nothing.
                            if (materialBlend.PartPercentMin < 100)
                            {
                                if (materialBlend.PartPercentMin == materialBlend.PartPercentMax)
                                {
                                    rawMaterialBlendPercentages.Add($"{materialBlend.PartPercentMin}%");
                                }
                                else
                                {
                                    rawMaterialBlendPercentages.Add(
                                        $"{materialBlend.PartPercentMin}-{materialBlend.PartPercentMax}%");
                                }
                            }
                            else if (materialBlend.PartPercentMin == 100)
                            {
                                rawMaterialBlendPercentages.Add($"{materialBlend.PartPercentMin}%");
                            }
                        }
                    }
                }

                if (!isAnyFinenessSet || showFullBlend)
                {
                    // A fineness text is added only when both the min and the max are present.
                    // Otherwise this part adds no fineness entry at all.
                    if (materialBlend.Material.FinenessMinDtex != null && materialBlend.Material.FinenessMaxDtex != null)
                    {
                        // The operator depends only on whether the max exceeds 1 dtex. Example:
                        // max 1.5 gives GreaterThan and max 0.8 gives LessThanOrEqual. The number
                        // shown is always 1 dtex converted to the target unit, not the part's own
                        // fineness.
                        var @operator = materialBlend.Material.FinenessMaxDtex > 1
                            ? ECoreOperator.GreaterThan
                            : ECoreOperator.LessThanOrEqual;
                        var operatorText = translationProvider.GetOperatorTranslation(@operator);
                        var unitFactor = new Tex(1d, TexUnit.Dtex).ConvertTo(targetUnit);
                        var unitName = translationProvider.GetUnitTranslation(targetUnit.Name);

                        rawMaterialFinenesses.Add($"{operatorText}{unitFactor}{unitName}");
                    }
                }
            }

            return GetBlendText(rawMaterialTypes, rawMaterialBlendPercentages, rawMaterialProcessTypes, rawMaterialFinenesses);
        }

        /// <summary>
        /// Returns the filter types that currently have an entry in the filter service's
        /// dictionary, whatever their values.
        /// </summary>
        private async Task<IEnumerable<EFilterType>> GetFilterTypesAsync()
        {
            var filters = await filterService.GetFiltersAsync().ConfigureAwait(false);
            return filters.Keys;
        }
    }
}
