/*
 * Builds everything a chart view needs for one statistic, then draws the chart it produced and
 * handles slider interaction on it. GetChartDataAsync loads the statistic with its chart and maps
 * it to the chart model through AutoMapper. It then gets an IChart from the chart factory, picks
 * the table provider whose CanHandle accepts the mapped statistic, and gathers translated titles,
 * descriptions and unit lists into a ChartData. DrawChart, UpdateSlider and RecalculateSliderData
 * work only on the IChart stored inside that ChartData, so GetChartDataAsync must run first. One
 * Stopwatch field is restarted and stopped by both GetChartDataAsync and DrawChart to log how long
 * each took.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Brirefen.Statistics.Chart.Contract;
using Brirefen.Statistics.Chart.Contract.Charts;
using Brirefen.Statistics.Chart.Contract.Extensions;
using Brirefen.Statistics.Chart.Contract.Factory;
using Brirefen.Statistics.Core.Contract.Chart;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Utils;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Domain.Extensions;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using Brirefen.Statistics.Units;
using ChartDataConfig = Brirefen.Statistics.Core.Contract.Chart.ChartDataConfig;

namespace Brirefen.Statistics.Core.Providers
{
    public class ChartProvider : global::Brirefen.Statistics.Core.Contract.Providers.IChartProvider
    {
        private readonly ILogger logger;
        private readonly IStatisticWithChartProvider statisticWithChartProvider;
        private readonly IMapper mapper;
        private readonly IChartFactory chartFactory;
        private readonly IFilterTranslationProvider filterTranslationProvider;
        private readonly ITranslationProvider translationProvider;
        /// <summary>
        /// All registered table providers. For any given statistic, exactly one of them must return
        /// true from CanHandle; see the private GetChartTablesAsync.
        /// </summary>
        private readonly IChartTableProvider[] chartTableProviders;
        private readonly IChartTableUnitFormatProvider chartTableUnitFormatProvider;
        /// <summary>
        /// Shared by GetChartDataAsync and DrawChart. Each of them restarts it, so the logged time
        /// covers only that call, from its start to its log line.
        /// </summary>
        private readonly Stopwatch stopwatch;

        public ChartProvider(ILoggerFactory loggerFactory, IStatisticWithChartProvider statisticWithChartProvider, IMapper mapper, IChartFactory chartFactory, IFilterTranslationProvider filterTranslationProvider, ITranslationProvider translationProvider, IChartTableProvider[] chartTableProviders, IChartTableUnitFormatProvider chartTableUnitFormatProvider)
        {
            Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));
            Guard.ArgumentNotNull(statisticWithChartProvider, nameof(statisticWithChartProvider));
            Guard.ArgumentNotNull(mapper, nameof(mapper));
            Guard.ArgumentNotNull(chartFactory, nameof(chartFactory));
            Guard.ArgumentNotNull(filterTranslationProvider, nameof(filterTranslationProvider));
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
            Guard.ArgumentNotNull(chartTableProviders, nameof(chartTableProviders));
            Guard.ArgumentNotNull(chartTableUnitFormatProvider, nameof(chartTableUnitFormatProvider));

            // The logger is created for the runtime type, so a subclass logs under its own type
            // rather than under ChartProvider.
            logger = loggerFactory.CreateLogger(GetType());
            this.statisticWithChartProvider = statisticWithChartProvider;
            this.mapper = mapper;
            this.chartFactory = chartFactory;
            this.filterTranslationProvider = filterTranslationProvider;
            this.translationProvider = translationProvider;
            this.chartTableProviders = chartTableProviders;
            this.chartTableUnitFormatProvider = chartTableUnitFormatProvider;
            stopwatch = new Stopwatch();
        }

        /// <summary>
        /// Returns a fully populated ChartData. A failure while building chart tables is logged and
        /// leaves ChartTables empty instead of failing the whole call. Failures from loading,
        /// mapping, chart creation or the translation lookups propagate to the caller.
        /// </summary>
        public async Task<ChartData> GetChartDataAsync(string statisticIdentifier, ChartDataConfig config)
        {
            Guard.ArgumentNotNullOrEmpty(statisticIdentifier, nameof(statisticIdentifier));
            Guard.ArgumentNotNull(config, nameof(config));

            stopwatch.Restart();
            var statisticWithChart = await statisticWithChartProvider.GetStatisticWithChartAsync(statisticIdentifier).ConfigureAwait(false);
            if (statisticWithChart == null)
            {
                logger.Error($"Could not find statistic with id='{statisticIdentifier}'.");
            }

            // Maps to the chart contract model. The factory and the table providers work on this
            // mapped form, while the translation lookups below use the domain statistic.
            var mappedStatistic = MapStatistic(statisticWithChart);
            // Only the slider flag and the text scale come from the caller's config; everything
            // else the factory uses comes from the mapped statistic.
            ChartConfig chartConfig = new ChartConfig { SliderEnabled = config.ChartSliderEnabled, TextScaleFactor = config.TextScaleFactor };

            IChart chart = chartFactory.CreateChart(mappedStatistic, chartConfig);

            // Stays null when the caller gives no unit, and that null is passed on to the table
            // provider unchanged.
            Unit verticalAxisUnit = null;
            if (!string.IsNullOrEmpty(config.VerticalAxisUnit))
            {
                verticalAxisUnit = AxisConverterUtility.ConvertAxisUnit(config.VerticalAxisUnit);
            }

            // Starts as an empty list so that the returned ChartData still holds a non-null
            // collection when table creation throws below.
            ICollection<ChartTable> chartTables = new List<ChartTable>();
            try
            {
                chartTables = await GetChartTablesAsync(mappedStatistic, verticalAxisUnit).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                logger.Error($"Could not create chart table for statistic '{statisticIdentifier}'. Exception: {ex}");
            }

            var selectedFilterCriterias = await filterTranslationProvider.TranslateFilterCriteriaTextAsync().ConfigureAwait(false);
            var remainingStatisticDescriptions = await filterTranslationProvider.GetRemainingStatisticDescriptionsByStatisticAsync(statisticWithChart?.Statistic).ConfigureAwait(false);
            var fullStatisticDescriptions = await filterTranslationProvider.GetFullStatisticDescriptionByStatisticAsync(statisticWithChart?.Statistic).ConfigureAwait(false);
            // Same lookup as the line above but with the extra flag set to true. This result
            // becomes ChartDescription, while the previous one becomes FullStatisticDescriptions.
            var statisticDescriptionsWithoutBrirefenProduct = await filterTranslationProvider.GetFullStatisticDescriptionByStatisticAsync(statisticWithChart?.Statistic, true).ConfigureAwait(false);
            var title = GetTitle(statisticWithChart?.Statistic);
            // This is the same short characteristic translation that GetTitle puts before the
            // dash.
            var characteristic = translationProvider.GetCharacteristicTranslation(statisticWithChart?.Statistic.StatisticsDescription.BrirefenProductCharacteristic);
            var brirefenProduct = GetBrirefenProductText(statisticWithChart?.Statistic);
            var processSequenceTypeReport = GetProcessSequenceTypeReportText(statisticWithChart?.Statistic);
            var editionRedVersion = statisticWithChart?.Statistic.StatisticsDescription.EditionRed.Version;
            // The selectable units come from the unit format provider for this product and
            // characteristic, already ordered, then translated. The selected unit on the next line
            // is the unit stored on the domain chart itself.
            var verticalAxisUnits = await GetVerticalAxisUnitsAsync(statisticWithChart?.Statistic).ConfigureAwait(false);
            var defaultVerticalAxisUnit = GetDefaultVerticalAxisUnit(statisticWithChart?.Chart);

            // Stopped before the result object is built, so the logged time spans loading,
            // mapping, chart creation, tables and every translation lookup.
            stopwatch.Stop();
            logger.Info($"Creating chart data for id='{statisticIdentifier}' took {stopwatch.ElapsedMilliseconds}ms");
            return new ChartData
            {
                StatisticIdentifier = statisticIdentifier,
                SelectedFilterCriterias = selectedFilterCriterias,
                RemainingStatisticDescriptions = remainingStatisticDescriptions,
                FullStatisticDescriptions = fullStatisticDescriptions,
                ChartDescription = statisticDescriptionsWithoutBrirefenProduct,
                Title = title,
                Characteristic = characteristic,
                BrirefenProduct = brirefenProduct,
                ProcessSequenceTypeReport = processSequenceTypeReport,
                EditionRedVersion = editionRedVersion,
                Chart = chart,
                ChartTables = chartTables,
                IsProvisional = mappedStatistic.IsProvisional,
                VerticalChartUnits = verticalAxisUnits,
                SelectedVerticalChartUnit = defaultVerticalAxisUnit
            };
        }

        /// <summary>
        /// Rebuilds only the tables: it reloads and remaps the statistic and converts the unit text
        /// to a Unit. Unlike GetChartDataAsync it does not catch anything, so a missing or
        /// ambiguous table provider reaches the caller as an exception.
        /// </summary>
        public async Task<ICollection<ChartTable>> GetChartTablesAsync(string statisticIdentifier, string verticalAxisUnit)
        {
            Guard.ArgumentNotNullOrEmpty(statisticIdentifier, nameof(statisticIdentifier));
            Guard.ArgumentNotNull(verticalAxisUnit, nameof(verticalAxisUnit));

            var statisticWithChart = await statisticWithChartProvider.GetStatisticWithChartAsync(statisticIdentifier).ConfigureAwait(false);
            var mappedStatistic = MapStatistic(statisticWithChart);
            var unit = AxisConverterUtility.ConvertAxisUnit(verticalAxisUnit);

            return await GetChartTablesAsync(mappedStatistic, unit).ConfigureAwait(false);
        }

        private string GetBrirefenProductText(Statistics.Domain.StatisticsApi.Models.Statistic statistic)
        {
            return translationProvider.GetBrirefenProductTranslation(statistic.StatisticsDescription.BrirefenProduct);
        }

        private string GetProcessSequenceTypeReportText(Statistics.Domain.StatisticsApi.Models.Statistic statistic)
        {
            // An empty or null process sequence type yields null without any translation lookup,
            // so ChartData.ProcessSequenceTypeReport is null for such statistics.
            if (string.IsNullOrEmpty(statistic.StatisticsDescription.ProcessSequenceType))
            {
                return null;
            }

            return translationProvider.GetProcessSequenceTypeReportTranslation(statistic.StatisticsDescription.ProcessSequenceType);
        }

        private IEnumerable<string> GetTableUnits(ICollection<ChartTable> chartTables)
        {
            return chartTables.Select(c => c.Unit).Where(c => !string.IsNullOrEmpty(c));
        }

        private async Task<IList<Contract.Domain.TranslatedItem>> GetVerticalAxisUnitsAsync(Statistics.Domain.StatisticsApi.Models.Statistic statistic)
        {
            var verticalAxisUnits = await chartTableUnitFormatProvider.GetVerticalAxisUnitsAsync(statistic.StatisticsDescription.BrirefenProduct, statistic.StatisticsDescription.BrirefenProductCharacteristic).ConfigureAwait(false);
            // Each raw unit string becomes a translated item. The ToList below forces this lazy
            // Select, so each translation runs once, here.
            var localizedVerticalAxisUnits = verticalAxisUnits.Select(c => translationProvider.GetUnitTranslationItem(c));

            return localizedVerticalAxisUnits.ToList();
        }

        private Contract.Domain.TranslatedItem GetDefaultVerticalAxisUnit(Statistics.Domain.Chart chart)
        {
            // The chart's own unit text is translated the same way as the entries of the
            // selectable unit list.
            var verticalUnit = chart.GetVerticalUnit();

            return translationProvider.GetUnitTranslationItem(verticalUnit);
        }

        /// <summary>
        /// Joins the short and long characteristic translations with " - ": a short text "A" and a
        /// long text "B" give "A - B". A null translation concatenates as an empty string, so the
        /// separator is always present.
        /// </summary>
        private string GetTitle(Statistics.Domain.StatisticsApi.Models.Statistic statistic)
        {
            var characteristic = statistic.StatisticsDescription.BrirefenProductCharacteristic;
            var shortText = translationProvider.GetCharacteristicTranslation(characteristic);
            var longText = translationProvider.GetCharacteristicLongTranslation(characteristic);

            return shortText + " - " + longText;
        }

        private async Task<ICollection<ChartTable>> GetChartTablesAsync(Chart.Contract.Model.Statistic statistic, Unit verticalAxisUnit)
        {
            // SingleOrDefault allows at most one matching provider. No match gives null and the
            // ArgumentException below; two or more matches make SingleOrDefault throw
            // InvalidOperationException.
            var chartTableProvider = chartTableProviders.SingleOrDefault(c => c.CanHandle(statistic));
            if (chartTableProvider == null)
            {
                throw new ArgumentException("No suitable chart table provider found for statistic.");
            }
            return await chartTableProvider.CreateChartTablesAsync(statistic, verticalAxisUnit).ConfigureAwait(false);
        }

        /// <summary>
        /// Clears the canvas and draws the ChartData's chart at the given size and offset, always
        /// with PreserveRatio set. Returns the bounds the chart reports, or an empty SKRect when
        /// drawing throws, since that exception is logged and not rethrown.
        /// </summary>
        public SkiaSharp.SKRect DrawChart(ChartData chartData, SkiaSharp.SKCanvas canvas, int width, int height, int offsetX, int offsetY, bool horizontallyCenterChart, bool verticallyCenterChart, bool drawSliderWithoutIntersectionPoints, bool drawSliderHandle)
        {
            Guard.ArgumentNotNull(chartData, nameof(chartData));
            Guard.ArgumentNotNull(canvas, nameof(canvas));

            stopwatch.Restart();
            // The canvas is cleared first, so nothing from an earlier draw remains in areas the
            // new chart does not paint.
            canvas.Clear();
            // The vertical unit is converted from SelectedVerticalChartUnit's OriginalText, not
            // its translated text, so the chart draws in whatever unit that item currently holds.
            var drawConfig = new ChartDrawConfig
            {
                Width = width,
                Height = height,
                OffsetX = offsetX,
                OffsetY = offsetY,
                PreserveRatio = true,
                DrawSliderWithoutIntersectionPoints = drawSliderWithoutIntersectionPoints,
                DrawSliderHandle = drawSliderHandle,
                VerticalAxisUnit = AxisConverterUtility.ConvertAxisUnit(chartData.SelectedVerticalChartUnit.OriginalText),
                HorizontallyCenterChart = horizontallyCenterChart,
                VerticallyCenterChart = verticallyCenterChart,
            };

            var chartBounds = new SkiaSharp.SKRect();

            try
            {
                // ChartData.Chart is cast back to IChart, so it must hold the object created by
                // the chart factory. The canvas is passed through ToInterface before the chart
                // draws on it.
                chartBounds = ((IChart)chartData.Chart).DrawChart(drawConfig, canvas.ToInterface());
            }
            catch (Exception ex)
            {
                logger.Error($"Could not draw chart for statistic '{chartData.StatisticIdentifier}'. Exception: {ex}");
            }

            stopwatch.Stop();
            logger.Info($"Drawing chart '{nameof(DrawChart)}' for id='{chartData.StatisticIdentifier}' with size [{width}x{height}] and offset [{offsetX}x{offsetY}] took {stopwatch.ElapsedMilliseconds}ms");
            return chartBounds;
        }

        /// <summary>
        /// Passes the point to the chart's UpdateSlider. Returns the chart's slider data when that
        /// call returns true, otherwise null.
        /// </summary>
        public ISliderData UpdateSlider(ChartData chartData, float x, float y)
        {
            Guard.ArgumentNotNull(chartData, nameof(chartData));

            var chart = (IChart)chartData.Chart;
            if (chart.UpdateSlider(x, y))
            {
                return chart.SliderData;
            }

            return null;
        }

        /// <summary>
        /// Returns whatever the chart's RecalculateSliderData computes; no position is passed in.
        /// </summary>
        public ISliderData RecalculateSliderData(ChartData chartData)
        {
            Guard.ArgumentNotNull(chartData, nameof(chartData));

            return ((IChart)chartData.Chart).RecalculateSliderData();
        }

        /// <summary>
        /// Uses the AutoMapper mapping from StatisticWithChart to the chart-model Statistic, so its
        /// result for a null source is whatever that mapping produces.
        /// </summary>
        private Chart.Contract.Model.Statistic MapStatistic(StatisticWithChart statistic)
        {
            return mapper.Map<StatisticWithChart, Chart.Contract.Model.Statistic>(statistic);
        }
    }
}
