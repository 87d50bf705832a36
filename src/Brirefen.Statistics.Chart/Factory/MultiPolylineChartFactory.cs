/*
 * Builds the multi-polyline chart for statistics identified as multi-polyline charts. Its seven
 * constructor dependencies are stored as given. ChartFactory calls CanHandle to select this
 * factory. CreateChart then switches on alternating horizontal labeling and builds the chart from
 * the dependencies, the statistic and its MultiPolylineChart data.
 */
using Brirefen.Statistics.Chart.Charts;
using Brirefen.Statistics.Chart.Contract;
using Brirefen.Statistics.Chart.Contract.Charts;
using Brirefen.Statistics.Chart.Contract.Extensions;
using Brirefen.Statistics.Chart.Contract.Model;
using Brirefen.Statistics.Chart.Contract.Required;
using Brirefen.Statistics.Chart.Contract.Services;
using Brirefen.Statistics.Chart.Contract.Style;
using Brirefen.Statistics.Chart.Drawables;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Chart.Factory
{
    public class MultiPolylineChartFactory : IChartTypeFactory
    {
        private readonly IDrawEngine drawEngine;
        private readonly IDrawableBuilderFactory drawableBuilderFactory;
        private readonly IInterpolationService interpolationService;
        private readonly IChartUnitFormatProvider chartUnitFormatProvider;
        private readonly IChartUnitProvider chartUnitProvider;
        private readonly IMultiPolylineChartStyle chartStyle;
        private readonly IChartTranslationProvider chartTranslationProvider;

        /// <summary>
        /// Each dependency is checked with Guard.ArgumentNotNull first. The fields are then
        /// assigned in declaration order, which differs from the parameter order but changes
        /// nothing.
        /// </summary>
        public MultiPolylineChartFactory(IMultiPolylineChartStyle chartStyle, IChartTranslationProvider chartTranslationProvider, IDrawEngine drawEngine, IDrawableBuilderFactory drawableBuilderFactory, IInterpolationService interpolationService, IChartUnitFormatProvider chartUnitFormatProvider, IChartUnitProvider chartUnitProvider)
        {
            Guard.ArgumentNotNull(chartStyle, nameof(chartStyle));
            Guard.ArgumentNotNull(chartTranslationProvider, nameof(chartTranslationProvider));
            Guard.ArgumentNotNull(drawEngine, nameof(drawEngine));
            Guard.ArgumentNotNull(drawableBuilderFactory, nameof(drawableBuilderFactory));
            Guard.ArgumentNotNull(interpolationService, nameof(interpolationService));
            Guard.ArgumentNotNull(chartUnitFormatProvider, nameof(chartUnitFormatProvider));
            Guard.ArgumentNotNull(chartUnitProvider, nameof(chartUnitProvider));

            this.drawEngine = drawEngine;
            this.drawableBuilderFactory = drawableBuilderFactory;
            this.interpolationService = interpolationService;
            this.chartUnitFormatProvider = chartUnitFormatProvider;
            this.chartUnitProvider = chartUnitProvider;
            this.chartStyle = chartStyle;
            this.chartTranslationProvider = chartTranslationProvider;
        }

        public bool CanHandle(Statistic statistic)
        {
            Guard.ArgumentNotNull(statistic, nameof(statistic));
            // The statistic's IsMultiPolylineChart extension alone decides whether this factory is
            // chosen.
            return statistic.IsMultiPolylineChart();
        }

        public IChart CreateChart(Statistic statistic, ChartConfig config)
        {
            Guard.ArgumentNotNull(statistic, nameof(statistic));
            Guard.ArgumentNotNull(config, nameof(config));
            // The flag is written into the caller's config before the chart is built, replacing
            // whatever value it held.
            config.AlternatingHorizontalLabeling = true;
            // Here the draw engine precedes the builder factory, the reverse of the candlestick
            // factories, so these two positions must not be swapped when editing. Only the
            // statistic's MultiPolylineChart property is passed as chart data.
            return new Charts.MultiPolylineChart(chartStyle, chartTranslationProvider, drawEngine, drawableBuilderFactory, interpolationService, chartUnitFormatProvider, chartUnitProvider, statistic, config, statistic.MultiPolylineChart);
        }
    }
}
