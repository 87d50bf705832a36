/*
 * Builds and recalculates the data behind an interactive statistics table.
 * GetInteractiveTableDataAsync loads the statistics and charts that match the current user's
 * filter profile. It groups them by product and then by characteristic group, and turns each
 * multiline chart or candlestick into a table characteristic. It also works out the unit list, the
 * default unit and the horizontal count range. CalculateAsync then takes the table back with a
 * count, a unit and either a USP or a value per characteristic. It fills in the missing side by
 * interpolating inside the chart that matches the count's dimension definition. A single-slot
 * semaphore lets only one calculation run at a time, and IsCalculating reports whether one is in
 * progress.
 */
namespace Brirefen.Statistics.Core.Services
{
    using Extensions;
    using Utils;
    using Providers;
    using Brirefen.Statistics.DataAccess.Contract;
    using Brirefen.Statistics.Core.Contract.Extensions;
    using Brirefen.Statistics.Core.Contract.Providers;
    using Brirefen.Statistics.Core.Contract.Services;
    using Contract.InteractiveTable;
    using Brirefen.Statistics.Helpers;
    using Brirefen.Statistics.Domain;
    using Brirefen.Statistics.Domain.Extensions;
    using Brirefen.Statistics.Units;
    using Brirefen.Statistics.Units.Extensions;
    using Brirefen.Statistics.Logging.Contract;
    using System;
	using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
    using DomainStatisticsApi = Brirefen.Statistics.Domain.StatisticsApi.Models;
    using Brirefen.Statistics.Chart.Contract.Services;

    public class InteractiveTableService : IInteractiveTableService, IDisposable
    {
        /// <summary>
        /// Digits used to round horizontal (count) values, both for the initial count range and
        /// when CalculateAsync converts the range into the selected unit.
        /// </summary>
        public const int DefaultHorizontalAxisRoundingDigits = 2;
        /// <summary>
        /// Fallback number of decimals for a calculated vertical value when the unit format
        /// provider returns none for the product, characteristic and unit.
        /// </summary>
        private const int DefaultVerticalAxisRoundingDigits = 6;

        private readonly IUserSessionService userSessionService;
        private readonly IFilterRepository filterRepository;
        private readonly IStatisticsRepository statisticsRepository;
        private readonly IChartRepository chartRepository;
        private readonly IStatisticWithChartProvider statisticWithChartProvider;
        private readonly ITranslationProvider translationProvider;
        private readonly IChartTableUnitFormatProvider chartTableUnitFormatProvider;
        private readonly IChartTableUnitProvider chartTableUnitProvider;
        private readonly IFilterTranslationProvider filterTranslationProvider;
        private readonly IInterpolationService interpolationService;
        private readonly IOrderingService orderingService;
        private readonly IDimensionDefinitionProvider dimensionDefinitionProvider;
        private readonly Logging.Contract.ILogger logger;

        /// <summary>
        /// Initial and maximum count of 1, so CalculateAsync calls run one after another and never
        /// mutate a table concurrently; Dispose releases it.
        /// </summary>
        private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);
        private bool disposed;
        /// <summary>
        /// Guards isCalculating so that readers on other threads see the flag CalculateAsync writes
        /// without tearing or stale caching.
        /// </summary>
        private readonly object propertyLock = new object();
        private bool isCalculating;
        public bool IsCalculating
        {
            get
            {
                lock (propertyLock)
                {
                    return isCalculating;
                }
            }
            set
            {
                lock (propertyLock)
                {
                    isCalculating = value;
                }
            }
        }

        /// <summary>
        /// Every dependency is required, and a null one is rejected by Guard before any field is
        /// assigned, so the service is never half-built.
        /// </summary>
        public InteractiveTableService(IUserSessionService userSessionService,
                                       IFilterRepository filterRepository,
                                       IStatisticsRepository statisticsRepository,
                                       IChartRepository chartRepository,
                                       IStatisticWithChartProvider statisticWithChartProvider,
                                       ITranslationProvider translationProvider,
                                       IChartTableUnitFormatProvider chartTableUnitFormatProvider,
                                       IChartTableUnitProvider chartTableUnitProvider,
                                       IFilterTranslationProvider filterTranslationProvider,
                                       IInterpolationService interpolationService,
                                       IOrderingService orderingService,
                                       IDimensionDefinitionProvider dimensionDefinitionProvider,
                                       Logging.Contract.ILoggerFactory loggerFactory)
        {
            Guard.ArgumentNotNull(userSessionService, nameof(userSessionService));
            Guard.ArgumentNotNull(filterRepository, nameof(filterRepository));
            Guard.ArgumentNotNull(statisticsRepository, nameof(statisticsRepository));
            Guard.ArgumentNotNull(chartRepository, nameof(chartRepository));
            Guard.ArgumentNotNull(statisticWithChartProvider, nameof(statisticWithChartProvider));
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
            Guard.ArgumentNotNull(chartTableUnitFormatProvider, nameof(chartTableUnitFormatProvider));
            Guard.ArgumentNotNull(chartTableUnitProvider, nameof(chartTableUnitProvider));
            Guard.ArgumentNotNull(filterTranslationProvider, nameof(filterTranslationProvider));
            Guard.ArgumentNotNull(interpolationService, nameof(interpolationService));
            Guard.ArgumentNotNull(orderingService, nameof(orderingService));
            Guard.ArgumentNotNull(dimensionDefinitionProvider, nameof(dimensionDefinitionProvider));
            Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));

            this.userSessionService = userSessionService;
            this.filterRepository = filterRepository;
            this.statisticsRepository = statisticsRepository;
            this.chartRepository = chartRepository;
            this.statisticWithChartProvider = statisticWithChartProvider;
            this.translationProvider = translationProvider;
            this.chartTableUnitFormatProvider = chartTableUnitFormatProvider;
            this.chartTableUnitProvider = chartTableUnitProvider;
            this.filterTranslationProvider = filterTranslationProvider;
            this.interpolationService = interpolationService;
            this.orderingService = orderingService;
            this.dimensionDefinitionProvider = dimensionDefinitionProvider;
            // The logger is created for the runtime type, so a subclass logs under its own name.
            this.logger = loggerFactory.CreateLogger(GetType());
        }

        /// <summary>
        /// Builds a fresh table for the current filter; the returned object is what CalculateAsync
        /// later expects back, with characteristic names, units and
        /// StatisticIdToDimensionDefinitionMapping as set here.
        /// </summary>
        public async Task<InteractiveTableData> GetInteractiveTableDataAsync()
        {
            var stopwatch = new Stopwatch();
            stopwatch.Start();

            // Resolves the current user, then that user's filter profile, then the statistics with
            // charts matching its filters.
            IList<StatisticWithChart> statistics = await GetStatisticsByCurrentFilterAsync().ConfigureAwait(false);
            IList<DomainStatisticsApi.BrirefenProductCharacteristicGrouping> brirefenProductCharacteristicGroupings =
                await statisticsRepository.GetBrirefenProductCharacteristicGroupingsAsync().ConfigureAwait(false);

            // Product order comes from the ordering service; GroupBy keeps the first-seen order of
            // keys, so groups appear in that product order.
            var orderedStatistics = await orderingService.OrderStatisticByBrirefenProductAsync(statistics).ConfigureAwait(false);
            IEnumerable<IGrouping<string, StatisticWithChart>> statisticsGroupedByProduct =
                orderedStatistics.GroupBy(c => c.Statistic.StatisticsDescription.BrirefenProduct);

            // The default unit depends on the material-state filter; its name becomes DefaultUnit
            // and is the unit the count range below is converted into.
            Unit defaultUnit = await GetDefaultUnitAsync().ConfigureAwait(false);

            // Units offered for the count are gathered from all charts, not only those that end up
            // in a group.
            IList<string> units = await GetUnitsAsync(statistics.Select(c => c.Chart)).ConfigureAwait(false);
                
            var usedStatisticsForRangeCalculation = new List<StatisticWithChart>();
            var interactiveTableData = new InteractiveTableData();
            interactiveTableData.DefaultUnit = defaultUnit.Name;
            interactiveTableData.Units.AddRange(translationProvider.GetUnitTranslationItems(units));
            // SingleOrDefault leaves Unit null when the default unit name is not in the translated
            // list, and throws if two items share that original text.
            interactiveTableData.Unit = interactiveTableData.Units.SingleOrDefault(c => String.Equals(c.OriginalText, defaultUnit.Name, StringComparison.Ordinal));

            foreach (var statisticByProduct in statisticsGroupedByProduct)
            {
                // Characteristic groupings are matched to the product key with an ordinal,
                // case-sensitive comparison.
                var characteristicGroupsForThisProduct = brirefenProductCharacteristicGroupings.Where(c => string.Equals(c.BrirefenProduct, statisticByProduct.Key, StringComparison.Ordinal)).ToList();

                // Each statistic is placed in the grouping that contains its first characteristic;
                // statistics whose characteristic is in no grouping get a null key and are
                // dropped, and the rest follow the grouping's Order.
                var statisticsByProductAndCharacteristicGroup =
                    statisticByProduct.GroupBy(x => GetGrouping(characteristicGroupsForThisProduct, x.Statistic))
                                      .Where(x => x.Key != null)
                                      .OrderBy(x => x.Key.Order)
                                      .ToList();

				
                foreach (var statisticByCharacteristicGroup in statisticsByProductAndCharacteristicGroup)
                {
                    // Statistics within one characteristic group are reordered by characteristic
                    // before rows are built, which fixes the row order of the group.
                    IList<StatisticWithChart> statisticsByCharacteristicGroup = await orderingService.OrderStatisticsByCharacteristicAsync(statisticByCharacteristicGroup).ConfigureAwait(false);

                    var brirefenProductCharacteristicGrouping = statisticByCharacteristicGroup.Key;
                    var interactiveTableCharacteristics = new List<InteractiveTableCharacteristic>();
                    foreach (StatisticWithChart statisticWithChart in statisticsByCharacteristicGroup)
                    {
                        DomainStatisticsApi.Statistic statistic = statisticWithChart.Statistic;
                        Chart chart = statisticWithChart.Chart;
                        // Vertical units depend only on product and characteristic, and are
                        // fetched once per statistic and shared by every row that statistic
                        // creates.
                        IList<Contract.Domain.TranslatedItem> verticalUnits = await GetVerticalAxisUnitsAsync(statistic).ConfigureAwait(false);

                        // Only multiline-chart statistics feed the count range; candlestick charts
                        // add rows but never widen or narrow the range.
                        if (chart.IsMultilineChart())
                        {
                            usedStatisticsForRangeCalculation.Add(statisticWithChart);

                            string characteristic = statistic.StatisticsDescription.BrirefenProductCharacteristic;
                            // Rows are merged by characteristic name, so several statistics for
                            // the same characteristic (for example different dimension
                            // definitions) end up as one row with several mapping entries.
                            InteractiveTableCharacteristic newInteractiveTableCharacteristic =
                                interactiveTableCharacteristics.SingleOrDefault(c => string.Equals(c.Name.OriginalText, characteristic, StringComparison.Ordinal));
                            if (newInteractiveTableCharacteristic != null)
                            {
                                // Add throws if the same statistic identification is already in
                                // the mapping, whereas the candlestick branch overwrites with the
                                // indexer.
                                newInteractiveTableCharacteristic.StatisticIdToDimensionDefinitionMapping.Add(statistic.StatisticHeader.Identification, statistic.StatisticsDescription.DimensionDefinition);
                            }
                            else
                            {
                                string brirefenProduct = statistic.StatisticsDescription.BrirefenProduct;
                                string unit = chart.MultiLineChart.VerticalAxis.AxisUnit;

                                // Maps each vertical unit key to its allowed decimals; a unit with
                                // no configured decimals gets int.MaxValue, so it is treated as
                                // unlimited rather than as zero.
                                var maxDecimals = new Dictionary<string, int>();
                                foreach(var verticalUnit in verticalUnits)
                                {
                                    string unitKey = verticalUnit.OriginalText;
                                    int? numberOfDecimals = await chartTableUnitFormatProvider.GetVerticalAxisNumberOfDecimalsAsync(brirefenProduct, characteristic, unitKey).ConfigureAwait(false);
                                    maxDecimals.Add(unitKey, numberOfDecimals ?? int.MaxValue);
                                }

                                // A new row starts with an undefined USP and no value;
                                // CalculateAsync fills these later, and IsProvisional.Value throws
                                // if the statistic has no provisional flag.
                                InteractiveTableCharacteristic interactiveTableCharacteristic = new InteractiveTableCharacteristic
                                {
                                    Name = translationProvider.GetCharacteristicTranslationItem(characteristic),
                                    NameLong = translationProvider.GetCharacteristicLongTranslationItem(characteristic),
                                    IsProvisional = statistic.IsProvisional.Value,
                                    Unit = translationProvider.GetUnitTranslationItem(unit),
                                    Units = verticalUnits,
                                    Usp = new InteractiveTableUspValue(null, EuspRange.Undefined),
                                    MaxDecimals = maxDecimals
                                };
                                interactiveTableCharacteristic.StatisticIdToDimensionDefinitionMapping.Add(statistic.StatisticHeader.Identification, statistic.StatisticsDescription.DimensionDefinition);
                                interactiveTableCharacteristics.Add(interactiveTableCharacteristic);
                            }
                        }
                        else if (chart.IsCandlestickChart())
                        {
                            // A candlestick chart can hold several sub-charts, each with its own
                            // unit; they are walked in their Order so rows appear in that
                            // sequence.
                            var candlestickCharts = chart.CandlestickCharts.OrderBy(c => c.Order);
                            foreach (DomainStatisticsApi.CandlestickChart candlestickChart in candlestickCharts)
                            {
                                string unit = candlestickChart.VerticalAxis.AxisUnit;
                                // Tags of the horizontal gridlines in gridline order, used as the
                                // sort key for the candlesticks below.
                                var gridlineOrder = candlestickChart.HorizontalAxis.Gridlines.OrderBy(c => c.Order).Select(c => c.Tag).ToList();
                                // Candlesticks without a characteristic are skipped. Each
                                // remaining one is sorted by the position of its gridline's tag;
                                // one whose key matches no gridline looks up a null tag, giving -1
                                // unless some tag is null, so it sorts first. Two gridlines with
                                // the same key make SingleOrDefault throw.
                                var orderedCandlesticks = candlestickChart.Candlesticks.Where(c => !String.IsNullOrEmpty(c.BrirefenProductCharacteristic))
                                                                          .OrderBy(_ => gridlineOrder.IndexOf(candlestickChart.HorizontalAxis.Gridlines.SingleOrDefault(g => string.Equals(g.Key, _.HorizontalKey, StringComparison.Ordinal))?.Tag));

                                foreach (DomainStatisticsApi.Candlestick candlestick in orderedCandlesticks)
                                {
                                    string characteristic = candlestick.BrirefenProductCharacteristic;
                                    InteractiveTableCharacteristic newInteractiveTableCharacteristic =
                                                    interactiveTableCharacteristics.SingleOrDefault(c => string.Equals(c.Name.OriginalText, characteristic, StringComparison.Ordinal));
                                    // The same characteristic can appear in several candlestick
                                    // sub-charts or statistics; it keeps one row and only its
                                    // mapping is updated.
                                    if (newInteractiveTableCharacteristic != null)
                                    {
                                        // The indexer overwrites, so repeated candlesticks of one
                                        // statistic do not throw on the duplicate identification.
                                        newInteractiveTableCharacteristic.StatisticIdToDimensionDefinitionMapping[statisticWithChart.Statistic.StatisticHeader.Identification] = statisticWithChart.Statistic.StatisticsDescription.DimensionDefinition;
                                    }
                                    else
                                    {
                                        string brirefenProduct = statistic.StatisticsDescription.BrirefenProduct;

                                        // Same decimals lookup as the multiline branch, but keyed
                                        // by the candlestick's characteristic rather than the
                                        // statistic's.
                                        var maxDecimals = new Dictionary<string, int>();
                                        foreach (var verticalUnit in verticalUnits)
                                        {
                                            string unitKey = verticalUnit.OriginalText;
                                            int? numberOfDecimals = await chartTableUnitFormatProvider.GetVerticalAxisNumberOfDecimalsAsync(brirefenProduct, characteristic, unitKey).ConfigureAwait(false);
                                            maxDecimals.Add(unitKey, numberOfDecimals ?? int.MaxValue);
                                        }

                                        // The row unit is the unit of the candlestick sub-chart
                                        // that first produced this characteristic.
                                        InteractiveTableCharacteristic interactiveTableCharacteristic = new InteractiveTableCharacteristic
                                        {
                                            Name = translationProvider.GetCharacteristicTranslationItem(candlestick.BrirefenProductCharacteristic),
                                            NameLong = translationProvider.GetCharacteristicLongTranslationItem(candlestick.BrirefenProductCharacteristic),
                                            IsProvisional = statistic.IsProvisional.Value,
                                            Unit = translationProvider.GetUnitTranslationItem(unit),
                                            Units = verticalUnits,
                                            Usp = new InteractiveTableUspValue(null, EuspRange.Undefined),
                                            MaxDecimals = maxDecimals
                                        };
                                        interactiveTableCharacteristic.StatisticIdToDimensionDefinitionMapping.Add(statisticWithChart.Statistic.StatisticHeader.Identification, statisticWithChart.Statistic.StatisticsDescription.DimensionDefinition);
                                        interactiveTableCharacteristics.Add(interactiveTableCharacteristic);
                                    }
                                }
                            }
                        }
                    }

                    // A characteristic group that produced no rows, for example one with only
                    // unsupported chart types, adds no group to the table.
                    if (interactiveTableCharacteristics.Any())
                    {
                        // The group shows the product's translation and icon key together with the
                        // translated name of its characteristic group, and starts visible.
                        var interactiveTableGroup = new InteractiveTableGroup
                        {
                            BrirefenProduct = translationProvider.GetBrirefenProductTranslationItem(statisticByProduct.Key),
                            BrirefenProductIconKey = statisticByProduct.Key.ToUserProductIconKey(),
                            GroupName = translationProvider.GetBrirefenProductCharacteristicGroupTranslationItem(brirefenProductCharacteristicGrouping.BrirefenProductCharacteristicGroup),
                            IsVisible = true
                        };

                        interactiveTableGroup.Characteristics.AddRange(interactiveTableCharacteristics);
                        interactiveTableData.Groups.Add(interactiveTableGroup);
                    }
                }
            }

            // The count range covers every multiline chart used above; each chart range is
            // converted from its axis unit into the default unit before taking the overall minimum
            // start and maximum end.
            var ranges = usedStatisticsForRangeCalculation.Select(c => c.Chart.GetRange()).ToList();
            // double.MinValue and double.MaxValue are passed as the fallbacks for when no
            // multiline chart was used.
            double countRangeStart = ranges.MinOrDefault(c => c.Start.ConvertTo(c.Unit.ConvertAxisUnit(), defaultUnit), double.MinValue);
            double countRangeEnd = ranges.MaxOrDefault(c => c.End.ConvertTo(c.Unit.ConvertAxisUnit(), defaultUnit), double.MaxValue);
            // Rounds to two digits, e.g. a start of 12.3456 becomes 12.35.
            countRangeStart = Math.Round(countRangeStart, DefaultHorizontalAxisRoundingDigits);
            countRangeEnd = Math.Round(countRangeEnd, DefaultHorizontalAxisRoundingDigits);

            // Start and end are stored with the default unit on both the original and converted
            // side.
            interactiveTableData.CountRangeStart = new Contract.Domain.UnitValue(defaultUnit.Name, countRangeStart, defaultUnit.Name, countRangeStart);
            interactiveTableData.CountRangeEnd = new Contract.Domain.UnitValue(defaultUnit.Name, countRangeEnd, defaultUnit.Name, countRangeEnd);

            string statisticCriterias;
            // With at least one multiline statistic, the criteria text describes the first such
            // statistic without its product; otherwise the translated filter criteria are used.
            if (usedStatisticsForRangeCalculation.Any())
            {
                statisticCriterias = await filterTranslationProvider.GetFullStatisticDescriptionByStatisticAsync(usedStatisticsForRangeCalculation.First().Statistic, withoutBrirefenProduct: true).ConfigureAwait(false);
            }
            else
            {
                statisticCriterias = await filterTranslationProvider.TranslateFilterCriteriaTextAsync().ConfigureAwait(false);
            }

            interactiveTableData.SelectedFilterCriterias = statisticCriterias;

            // Elapsed time covers all repository and provider calls above and is only logged.
            stopwatch.Stop();
            logger.Info($"Creating interactive table data took {stopwatch.ElapsedMilliseconds}ms.");

            return interactiveTableData;
        }

        /// <summary>
        /// Picks the grouping whose characteristic list contains the statistic's first
        /// characteristic; a null characteristic or no match gives null, and more than one matching
        /// grouping makes SingleOrDefault throw.
        /// </summary>
        private DomainStatisticsApi.BrirefenProductCharacteristicGrouping GetGrouping(List<DomainStatisticsApi.BrirefenProductCharacteristicGrouping> characteristicGroupsForThisProduct,
            DomainStatisticsApi.Statistic statistic)
        {
            string brirefenProductCharacteristic = statistic.GetBrirefenProductCharacteristics().FirstOrDefault();
            return characteristicGroupsForThisProduct.SingleOrDefault(g => g.BrirefenProductCharacteristics.Contains(brirefenProductCharacteristic));
        }

        /// <summary>
        /// Fills each row from the table's Count and Unit. If a row has a USP and no value, the
        /// value is read from the chart at that USP; if it has a value and no USP, the USP is
        /// derived from the chart. Rows with both or neither set are left alone, so a caller clears
        /// one side to have it recalculated.
        /// </summary>
        public async Task<InteractiveTableData> CalculateAsync(InteractiveTableData interactiveTableData)
        {
            Guard.ArgumentNotNull(interactiveTableData, nameof(interactiveTableData));

            try
            {
                // Waiting here serialises calculations on the same service instance; the release
                // in finally frees the slot on success and on exceptions.
                await semaphore.WaitAsync().ConfigureAwait(false);
                IsCalculating = true;

                var stopwatch = new Stopwatch();
                stopwatch.Start();

                // Both range ends are converted into the currently selected unit, passing
                // DefaultHorizontalAxisRoundingDigits, so the range follows the unit the user
                // picked.
                interactiveTableData.CountRangeEnd = interactiveTableData.CountRangeEnd.ConvertTo(interactiveTableData.Unit.OriginalText, DefaultHorizontalAxisRoundingDigits);
                interactiveTableData.CountRangeStart = interactiveTableData.CountRangeStart.ConvertTo(interactiveTableData.Unit.OriginalText, DefaultHorizontalAxisRoundingDigits);
                // Without a count or unit there is nothing to interpolate; the table is returned
                // with only the range converted.
                if (interactiveTableData.Count != null && interactiveTableData.Unit != null)
                {
                    // The count and unit determine a dimension definition, which selects which of
                    // a row's statistics applies to this count.
                    var domainDimensionDefinition = await dimensionDefinitionProvider.GetDimensionDefinitionAsync(interactiveTableData.Count.Value, interactiveTableData.Unit.OriginalText).ConfigureAwait(false);
                    // Distinct statistic identifications across all rows, so each chart is loaded
                    // once even when several rows share a statistic.
                    var statisticIds = interactiveTableData.Groups.SelectMany(g => g.Characteristics.SelectMany(c => c.StatisticIdToDimensionDefinitionMapping.Keys)).Distinct();
                    var charts = await GetChartsAsync(statisticIds).ConfigureAwait(false);

                    foreach (InteractiveTableGroup group in interactiveTableData.Groups)
                    {
                        foreach (InteractiveTableCharacteristic characteristic in group.Characteristics)
                        {
                            // A row with no statistic for this dimension definition, and no
                            // catch-all entry, is skipped and keeps its previous values.
                            string statisticId = GetMatchingStatisticId(characteristic, domainDimensionDefinition);
                            if (string.IsNullOrEmpty(statisticId))
                            {
                                continue;
                            }

                            characteristic.StatisticId = statisticId;
                            // The indexer cannot miss here, because charts was loaded from the
                            // keys of these same mappings.
                            Chart chart = charts[statisticId];
                            if (chart.IsMultilineChart())
                            {
                                // Converts the count into the chart's main horizontal axis unit;
                                // null means the chart cannot take this count, and the row is left
                                // unchanged.
                                var mainAxisUnitCount = chart.ConvertValueToMultilineChartMainHorizontalAxisUnit(interactiveTableData.Unit.OriginalText, interactiveTableData.Count.Value);
                                if (mainAxisUnitCount != null)
                                {
                                    // USP to value: the USP is an integer percentile, and only an
                                    // empty value is calculated from it.
                                    if (characteristic.Usp.Value != null)
                                    {
                                        if (characteristic.Value == null)
                                        {
                                            // Decimals are looked up for the row's current unit,
                                            // falling back to DefaultVerticalAxisRoundingDigits
                                            // when none are configured.
                                            int? numberOfDecimals = await chartTableUnitFormatProvider.GetVerticalAxisNumberOfDecimalsAsync(group.BrirefenProduct.OriginalText, characteristic.Name.OriginalText, characteristic.Unit.OriginalText).ConfigureAwait(false);
                                            // The chart value is produced in the chart's vertical
                                            // unit and converted into the row's unit on the next
                                            // line.
                                            double? chartValue = CalculateMultilineChartValue(chart, mainAxisUnitCount.Value, characteristic.Usp.Value.Value);
                                            double? value = chartValue.HasValue ? chart.ConvertValueFromChartVerticalAxisUnit(characteristic.Unit.OriginalText, chartValue.Value) : (double?)null;
                                            // A found value marks the USP range as None; no value
                                            // marks it Undefined so the table can show that the
                                            // USP lies outside the chart.
                                            characteristic.Usp.Range = value != null ? EuspRange.None : EuspRange.Undefined;
                                            characteristic.Value = MathHelper.Round(value, numberOfDecimals ?? DefaultVerticalAxisRoundingDigits);
                                        }
                                    }
                                    else
                                    {
                                        // Value to USP: the row's value is converted into the
                                        // chart's vertical unit before it is compared with the
                                        // chart lines.
                                        if (characteristic.Value != null)
                                        {
                                            if (characteristic.Usp.Value == null)
                                            {
                                                double convertedValue = chart.ConvertValueToChartVerticalAxisUnit(characteristic.Unit.OriginalText, characteristic.Value.Value);
                                                int? usp = CalculateMultilineChartUsp(chart, mainAxisUnitCount.Value, convertedValue);
                                                // The stored USP is clamped to 5..95 by RoundUsp,
                                                // while the range is classified from the unclamped
                                                // result, e.g. a calculated 2 is stored as 5 with
                                                // range LowVery.
                                                characteristic.Usp = new InteractiveTableUspValue(RoundUsp(usp), GetUspRange(usp));
                                            }
                                        }
                                    }
                                }
                            }
                            else if (chart.IsCandlestickChart())
                            {
                                // The candlestick sub-chart is found by row name and unit, so a
                                // row keeps working against the sub-chart whose unit it was built
                                // from.
                                DomainStatisticsApi.CandlestickChart candlestickChart =
                                    chart.GetCandlestickChartByCandlestickBrirefenProductCharacteristicAndUnit(characteristic.Name.OriginalText, characteristic.Unit.OriginalText);

                                // Single throws if the sub-chart has no candlestick, or more than
                                // one, for this characteristic; any such exception is caught below
                                // and ends the calculation.
                                DomainStatisticsApi.Candlestick candlestick = candlestickChart.Candlesticks.Single(c => string.Equals(c.BrirefenProductCharacteristic, characteristic.Name.OriginalText, StringComparison.Ordinal));
                                if (characteristic.Usp.Value != null)
                                {
                                    if (characteristic.Value == null)
                                    {
                                        int? numberOfDecimals = await chartTableUnitFormatProvider.GetVerticalAxisNumberOfDecimalsAsync(group.BrirefenProduct.OriginalText, characteristic.Name.OriginalText, characteristic.Unit.OriginalText).ConfigureAwait(false);
                                        // Candlestick values are interpolated linearly between the
                                        // nearest percentiles on either side of the USP.
                                        double? chartValue = CalculateCandlestickChartValue(candlestick, characteristic.Usp.Value.Value);
                                        double? value = chartValue.HasValue ? chart.ConvertValueFromChartVerticalAxisUnit(characteristic.Unit.OriginalText, chartValue.Value) : (double?)null;
                                        characteristic.Usp.Range = value != null ? EuspRange.None : EuspRange.Undefined;
                                        characteristic.Value = MathHelper.Round(value, numberOfDecimals ?? DefaultVerticalAxisRoundingDigits);
                                    }
                                }
                                else
                                {
                                    if (characteristic.Value != null)
                                    {
                                        if (characteristic.Usp.Value == null)
                                        {
                                            double convertedValue = chart.ConvertValueToChartVerticalAxisUnit(characteristic.Unit.OriginalText, characteristic.Value.Value);
                                            // The candlestick USP is delegated to the
                                            // interpolation service with the value already in the
                                            // chart's vertical unit.
                                            int? usp = CalculateCandlestickChartUsp(candlestick, convertedValue);
                                            characteristic.Usp = new InteractiveTableUspValue(RoundUsp(usp), GetUspRange(usp));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Any other chart type aborts the whole loop; the exception is
                                // logged in the catch, and rows after this one stay uncalculated.
                                throw new InvalidOperationException("This chart type is not supported");
                            }
                        }
                    }
                }

                stopwatch.Stop();
                logger.Info($"Calculating interactive table values took {stopwatch.ElapsedMilliseconds}ms.");
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so callers always get the table back,
                // possibly only partly recalculated.
                logger.Error(ex.ToString());
            }
            finally
            {
                semaphore.Release();
            }

            // The flag is cleared after the semaphore is released, on both the success and failure
            // paths.
            IsCalculating = false;
            return interactiveTableData;
        }

        /// <summary>
        /// Converts a value between two axis unit names and logs the change; a null value is passed
        /// through as null without parsing either unit.
        /// </summary>
        public double? ChangeUnit(string sourceUnit, string targetUnit, double? value)
        {
            if (value != null)
            {
                Unit sourceUnitConverted = sourceUnit.ConvertAxisUnit();
                Unit targetUnitConverted = targetUnit.ConvertAxisUnit();

                double changedValue = value.Value.ConvertTo(sourceUnitConverted, targetUnitConverted);
                logger.Info($"Unit changed from '{value}{sourceUnit}' to '{changedValue}{targetUnit}'");
                return changedValue;
            }
            return null;
        }

        /// <summary>
        /// Reads the filter profile of the current session user and returns every statistic with
        /// its chart that matches those filters.
        /// </summary>
        private async Task<IList<StatisticWithChart>> GetStatisticsByCurrentFilterAsync()
        {
            string userId = await userSessionService.GetUserIdAsync().ConfigureAwait(false);
            FilterProfile filterProfile = await filterRepository.GetCurrentFilterProfileAsync(userId).ConfigureAwait(false);

            return await statisticWithChartProvider.GetStatisticsWithChartByFilterAsync(filterProfile.Filters).ConfigureAwait(false);
        }

        /// <summary>
        /// Charts are fetched one at a time; Add would throw on a repeated identification, which
        /// the caller's Distinct prevents.
        /// </summary>
        private async Task<IDictionary<string, Chart>> GetChartsAsync(IEnumerable<string> statisticIds)
        {
            var charts = new Dictionary<string, Chart>();
            foreach (string statisticId in statisticIds)
            {
                var chart = await chartRepository.GetChartByStatisticIdentifierAsync(statisticId).ConfigureAwait(false);
                charts.Add(statisticId, chart);
            }
            return charts;
        }

        /// <summary>
        /// Exactly one material-state filter is required: Cast throws if any filter is not a
        /// Filter&lt;string&gt;, and Single throws on zero or several material-state filters.
        /// </summary>
        private async Task<Unit> GetDefaultUnitAsync()
        {
            string userId = await userSessionService.GetUserIdAsync().ConfigureAwait(false);
            FilterProfile filterProfile = await filterRepository.GetCurrentFilterProfileAsync(userId).ConfigureAwait(false);

            string materialStateGroup = filterProfile.Filters
                .Cast<Filter<string>>()
                .Single(c => c.Type == EDomainFilterType.MaterialState)
                .Value;
            // The unit provider maps the material-state value to the unit used as the table's
            // default.
            return await chartTableUnitProvider.GetUnitAsync(materialStateGroup).ConfigureAwait(false);
        }

        /// <summary>
        /// Collects the horizontal units of multiline charts, adds three fixed unit names when any
        /// candlestick chart is present, removes duplicates and lets the ordering service decide
        /// the order.
        /// </summary>
        private Task<IList<string>> GetUnitsAsync(IEnumerable<Chart> charts)
        {
            var units = new List<string>();
            var chartList = charts.ToList();

            if (chartList.HasMultilineChart())
            {
                units.AddRange(chartList.GetHorizontalUnits());
            }
            if (chartList.HasCandlestickChart())
            {
                units.Add("Ne");
                units.Add("Nm");
                units.Add("Tex");
            }

            return orderingService.OrderUnitsAsync(units.Distinct());
        }

        /// <summary>
        /// Finds, among lines that cover the count, the highest percentile at or below the USP and
        /// the lowest at or above it. For lines at 25, 50 and 75 and a USP of 60, these are the 50
        /// and 75 lines; a USP of exactly 50 selects the 50 line twice. Lines with a null
        /// percentile never pass the comparisons.
        /// </summary>
        private double? CalculateMultilineChartValue(Chart chart, double count, int usp)
        {
            DomainStatisticsApi.MultiLineChart multiLineChart = chart.MultiLineChart;
            // DefaultIfEmpty yields a single null when no line qualifies, so Aggregate returns
            // null instead of throwing on an empty sequence.
            DomainStatisticsApi.Line startLine = multiLineChart.Lines
                .Where(c => c.Percentile <= usp)
                .Where(c => c.StartHorizontalValue <= count)
                .Where(c => c.EndHorizontalValue >= count)
                .DefaultIfEmpty()
                .Aggregate((l1, l2) => l1.Percentile >= l2.Percentile ? l1 : l2);

            DomainStatisticsApi.Line endLine = multiLineChart.Lines
                .Where(c => c.Percentile >= usp)
                .Where(c => c.StartHorizontalValue <= count)
                .Where(c => c.EndHorizontalValue >= count)
                .DefaultIfEmpty()
                .Aggregate((l1, l2) => l1.Percentile <= l2.Percentile ? l1 : l2);

            // A USP below the lowest or above the highest covering line leaves one side null, and
            // no value is produced.
            if (startLine != null && endLine != null)
            {
                // Builds a line at the requested percentile between the two neighbours according
                // to the vertical axis type; null means no such line could be made.
                var interpolatedLine = InterpolationHelper.InterpolateLine(chart.MultiLineChart.VerticalAxis.AxisType, endLine, startLine, usp);
                if (interpolatedLine == null)
                {
                    return null;
                }

                // Reads the interpolated line's vertical value at the count.
                return interpolationService.Interpolate(multiLineChart.VerticalAxis, multiLineChart.HorizontalAxis, interpolatedLine, count);
            }
            return null;
        }

        /// <summary>
        /// Reverse of CalculateMultilineChartValue: evaluates every line at the count, finds the
        /// lines just below and just above the given value, and interpolates a percentile between
        /// them.
        /// </summary>
        private int? CalculateMultilineChartUsp(Chart chart, double count, double value)
        {
            DomainStatisticsApi.MultiLineChart multiLineChart = chart.MultiLineChart;
            // Keyed by each line's value at the count, so a value can be traced back to its
            // percentile line.
            var lineDictionary = new Dictionary<double, DomainStatisticsApi.Line>();
            foreach (DomainStatisticsApi.Line line in multiLineChart.Lines)
            {
                double interpolatedValue = interpolationService.Interpolate(multiLineChart.VerticalAxis, multiLineChart.HorizontalAxis, line, count);
                if (!lineDictionary.ContainsKey(interpolatedValue))
                {
                    lineDictionary.Add(interpolatedValue, line);
                }
                else
                {
                    // Two lines giving the same value at this count make the percentile ambiguous,
                    // so no USP is returned.
                    return null;
                }
            }

            // KeyValuePair is a struct, so DefaultIfEmpty yields a pair whose Value is null; the
            // null checks below rely on that to detect no candidate.
            var startLine = lineDictionary
                .Where(c => c.Key <= value)
                .Where(c => c.Value.StartHorizontalValue <= count)
                .Where(c => c.Value.EndHorizontalValue >= count)
                .DefaultIfEmpty()
                .Aggregate((l1, l2) => l1.Key >= l2.Key ? l1 : l2);

            var endLine = lineDictionary
                .Where(c => c.Key >= value)
                .Where(c => c.Value.StartHorizontalValue <= count)
                .Where(c => c.Value.EndHorizontalValue >= count)
                .DefaultIfEmpty()
                .Aggregate((l1, l2) => l1.Key <= l2.Key ? l1 : l2);

            // Both neighbours found: the percentile is interpolated and the cast truncates toward
            // zero, e.g. 47.8 becomes 47.
            if (startLine.Value != null && endLine.Value != null)
            {
                return (int)InterpolationHelper.InterpolatePercentile(chart.MultiLineChart.VerticalAxis.AxisType, startLine.Key, endLine.Key,
                    startLine.Value.Percentile.Value, endLine.Value.Percentile.Value, value);
            }
            // No covering line lies on either side of the value, so nothing can be said about the
            // USP.
            if (startLine.Value == null && endLine.Value == null)
            {
                return null;
            }
            // The value is below every covering line: it maps to 0 when the nearest line above is
            // the lowest-percentile line, otherwise to 99.
            if (startLine.Value == null)
            {
                return IsMinimumPercentileLine(multiLineChart.Lines, endLine.Value) ? 0 : 99;
            }
            // The value is above every covering line: 99 when the nearest line below is the
            // highest-percentile line, otherwise 0.
            if (endLine.Value == null)
            {
                return IsMaximumPercentileLine(multiLineChart.Lines, startLine.Value) ? 99 : 0;
            }
            return null;
        }

        /// <summary>
        /// Compares with the smallest non-null percentile of all lines, not only those covering the
        /// count.
        /// </summary>
        private static bool IsMinimumPercentileLine(IEnumerable<DomainStatisticsApi.Line> lines, DomainStatisticsApi.Line lineToCheck)
        {
            return lineToCheck.Percentile == lines.Select(line => line.Percentile).Where(percentile => percentile != null).Min();
        }

        /// <summary>
        /// Compares with the largest non-null percentile of all lines, not only those covering the
        /// count.
        /// </summary>
        private static bool IsMaximumPercentileLine(IEnumerable<DomainStatisticsApi.Line> lines, DomainStatisticsApi.Line lineToCheck)
        {
            return lineToCheck.Percentile == lines.Select(line => line.Percentile).Where(percentile => percentile != null).Max();
        }

        /// <summary>
        /// Linear interpolation between the candlestick's percentile values. With 25 → 10 and 50 →
        /// 20 and a USP of 40: the percentile delta is 25, the step is 0.4, the offset is 15 × 0.4
        /// = 6, and the result is 16.
        /// </summary>
        private double? CalculateCandlestickChartValue(DomainStatisticsApi.Candlestick candlestick, int usp)
        {
            // Nearest percentile at or below the USP; DefaultIfEmpty makes this null when the USP
            // lies below all percentiles.
            var startLine = candlestick.PercentileValues
                .Where(c => c.Percentile <= usp)
                .OrderByDescending(c => c.Percentile)
                .DefaultIfEmpty()
                .Aggregate((l1, l2) => l1.Percentile >= l2.Percentile ? l1 : l2);

            // Nearest percentile at or above the USP; null when the USP lies above all
            // percentiles.
            var endLine = candlestick.PercentileValues
                .Where(c => c.Percentile >= usp)
                .OrderBy(c => c.Percentile)
                .DefaultIfEmpty()
                .Aggregate((l1, l2) => l1.Percentile <= l2.Percentile ? l1 : l2);

            if (startLine != null && endLine != null)
            {
                int? percentileDelta = endLine.Percentile - startLine.Percentile;
                // A USP that equals a stored percentile selects the same entry on both sides;
                // returning its value directly avoids dividing by zero.
                if (percentileDelta == 0)
                {
                    return startLine.Value;
                }

                // Nullable arithmetic: a missing value at either neighbour makes the result null.
                double? valueDelta = endLine.Value - startLine.Value;
                double? valueStep = valueDelta / percentileDelta;

                int delta = usp - startLine.Percentile.Value;
                double? valueOffset = delta * valueStep;

                double? interpolatedValue = valueOffset + startLine.Value;
                return interpolatedValue;
            }
            return null;
        }

        /// <summary>
        /// Reads the USP for a value from a single candlestick; the value must already be in the
        /// chart's vertical unit.
        /// </summary>
        private int? CalculateCandlestickChartUsp(DomainStatisticsApi.Candlestick candlestick, double value)
        {
            return interpolationService.InterpolateUspFromCandlestick(candlestick, value);
        }

        /// <summary>
        /// Returns the vertical units configured for the statistic's product and characteristic,
        /// each as a translated item.
        /// </summary>
        private async Task<IList<Contract.Domain.TranslatedItem>> GetVerticalAxisUnitsAsync(DomainStatisticsApi.Statistic statistic)
        {
            return (await chartTableUnitFormatProvider
                .GetVerticalAxisUnitsAsync(statistic.StatisticsDescription.BrirefenProduct, statistic.StatisticsDescription.BrirefenProductCharacteristic)
                .ConfigureAwait(false))
                .Select(c => translationProvider.GetUnitTranslationItem(c))
                .ToList();
        }

        /// <summary>
        /// Returns the statistic identification whose dimension definition equals the requested
        /// one; when none matches, the entry with a null definition acts as a catch-all.
        /// </summary>
        private static string GetMatchingStatisticId(InteractiveTableCharacteristic characteristic, string dimensionDefinition)
        {
            // SingleOrDefault on pairs yields a pair with a null key when nothing matches, and
            // throws if two statistics share the same definition.
            string statisticId = characteristic.StatisticIdToDimensionDefinitionMapping.SingleOrDefault(c => String.Equals(c.Value, dimensionDefinition, StringComparison.Ordinal))
                                   .Key;

            if (string.IsNullOrEmpty(statisticId))
            {
                // Also throws if more than one statistic has a null definition; a null result
                // makes the caller skip the row.
                statisticId = characteristic.StatisticIdToDimensionDefinitionMapping.SingleOrDefault(c => c.Value == null)
                                   .Key;
            }

            return statisticId;
        }

        /// <summary>
        /// Classifies a USP: below 5 is LowVery, 5 to 95 is None, above 95 is Very. A null USP
        /// fails every lifted comparison and falls through to Undefined.
        /// </summary>
        private static EuspRange GetUspRange(int? usp)
        {
            if (usp < 5)
            {
                return EuspRange.LowVery;
            }
            if (usp >= 5 && usp <= 95)
            {
                return EuspRange.None;
            }
            if (usp > 95)
            {
                return EuspRange.Very;
            }

            return EuspRange.Undefined;
        }

        /// <summary>
        /// Clamps the USP to 5..95 for display, e.g. 2 becomes 5 and 97 becomes 95; null passes
        /// through because both comparisons are false.
        /// </summary>
        private static int? RoundUsp(int? usp)
        {
            if (usp < 5)
            {
                return 5;
            }
            if (usp > 95)
            {
                return 95;
            }

            return usp;
        }

        /// <summary>
        /// Disposes the semaphore; GC.SuppressFinalize follows the standard dispose pattern, as the
        /// class declares no finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Repeated calls do nothing after the first, and managed resources are only released when
        /// called from Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                semaphore.Dispose();
            }

            disposed = true;
        }
    }
}
