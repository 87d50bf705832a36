/*
 * Lays several candlestick charts side by side inside one aspect-corrected area and sends slider
 * input to whichever child lies under the pointer. The constructor builds one CandlestickChart per
 * data entry, all sharing the same style, services, statistic and config. DrawChart centres the
 * area, splits its width by candlestick count and draws each child into its own slot, recording
 * the slot widths and the start offset. UpdateSlider reads those recorded values, so it has to run
 * after DrawChart. It forwards the pointer to the matching child and adopts that child's slider
 * data when the update succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;
using Brirefen.Statistics.Chart.Contract;
using Brirefen.Statistics.Chart.Contract.Charts;
using Brirefen.Statistics.Chart.Contract.Extensions;
using Brirefen.Statistics.Chart.Contract.Model;
using Brirefen.Statistics.Chart.Contract.Required;
using Brirefen.Statistics.Chart.Contract.Services;
using Brirefen.Statistics.Chart.Contract.Style;
using Brirefen.Statistics.Chart.Contract.Wrappers;
using Brirefen.Statistics.Chart.Drawables;
using Brirefen.Statistics.Chart.Extensions;
using Brirefen.Statistics.Chart.Helper;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Chart.Charts
{
    public class MultiCandlestickChart : IChart
    {

        /// <summary>
        /// Starts as an empty slider and is replaced by a child's slider data whenever a forwarded
        /// update succeeds.
        /// </summary>
        public ISliderData SliderData { get; private set; } = new Domain.SliderData();

        private readonly IMultiCandlestickChartStyle chartStyle;
        private readonly IChartTranslationProvider chartTranslationProvider;
        private readonly IDrawableBuilderFactory drawableBuilderFactory;
        private readonly IDrawEngine drawEngine;
        private readonly IInterpolationService interpolationService;
        private readonly IChartUnitFormatProvider chartUnitFormatProvider;
        private readonly IChartUnitProvider chartUnitProvider;
        private readonly Statistic statistic;
        private readonly ChartConfig config;
        private readonly IList<CandlestickChart> charts;
        /// <summary>
        /// Pixel width of each child slot, in drawing order; rebuilt on every DrawChart and read by
        /// UpdateSlider to hit-test x.
        /// </summary>
        private IList<int> chartWidths;
        /// <summary>
        /// Horizontal inset that centres the aspect-sized area inside the requested width;
        /// UpdateSlider starts its hit-test here.
        /// </summary>
        private int startOffsetX;
        private int startOffsetY;

        public MultiCandlestickChart(
            IMultiCandlestickChartStyle chartStyle,
            IChartTranslationProvider chartTranslationProvider,
            IDrawableBuilderFactory drawableBuilderFactory,
            IDrawEngine drawEngine,
            IInterpolationService interpolationService,
            IChartUnitFormatProvider chartUnitFormatProvider,
            IChartUnitProvider chartUnitProvider,
            Statistic statistic,
            ChartConfig config,
            IList<Contract.Model.CandlestickChart> chartData)
        {
            Guard.ArgumentNotNull(chartStyle, nameof(chartStyle));
            Guard.ArgumentNotNull(chartTranslationProvider, nameof(chartTranslationProvider));
            Guard.ArgumentNotNull(drawableBuilderFactory, nameof(drawableBuilderFactory));
            Guard.ArgumentNotNull(drawEngine, nameof(drawEngine));
            Guard.ArgumentNotNull(interpolationService, nameof(interpolationService));
            Guard.ArgumentNotNull(chartUnitFormatProvider, nameof(chartUnitFormatProvider));
            Guard.ArgumentNotNull(chartUnitProvider, nameof(chartUnitProvider));
            Guard.ArgumentNotNull(statistic, nameof(statistic));
            Guard.ArgumentNotNull(config, nameof(config));
            Guard.ArgumentNotNull(chartData, nameof(chartData));
            this.chartStyle = chartStyle;
            this.chartTranslationProvider = chartTranslationProvider;
            this.drawableBuilderFactory = drawableBuilderFactory;
            this.drawEngine = drawEngine;
            this.interpolationService = interpolationService;
            this.chartUnitFormatProvider = chartUnitFormatProvider;
            this.chartUnitProvider = chartUnitProvider;
            this.statistic = statistic;
            this.config = config;
            this.charts = this.CreateCharts(chartData);
        }

        public SKRect DrawChart(ChartDrawConfig chartDrawConfig, ISkCanvas canvas)
        {
            var aspectSize = AspectRatioHelper.GetAspectSize(chartDrawConfig.Width, chartDrawConfig.Height);
            this.startOffsetX = (chartDrawConfig.Width - aspectSize.Width) / 2;
            this.startOffsetY = (chartDrawConfig.Height - aspectSize.Height) / 2;
            var offsetX = chartDrawConfig.OffsetX + this.startOffsetX;
            var offsetY = chartDrawConfig.OffsetY + this.startOffsetY;
            var numberOfCandlesticks = this.charts.Select(n => n.ChartData.Candlesticks.Count).Sum();
            // Width is shared per candlestick, not per chart, so a child's slot grows with its
            // candlestick count. Example: width 1000, three charts, margin 20 and eight
            // candlesticks in total give (1000 - 2 * 20) / 8 = 120, so a child with three
            // candlesticks gets 360.
            var chartWidth = (aspectSize.Width - ((this.charts.Count - 1) * this.chartStyle.MarginBetweenCharts)) / numberOfCandlesticks;
            var chartsRect = new List<SKRect>();
            this.chartWidths = new List<int>();

            // When alternating labels are on and at least one child has several candlesticks, each
            // single-candlestick child is made shorter by the first axis label text size.
            var isAlternatingHorizontalLabelingNecessary = this.config.AlternatingHorizontalLabeling
                && this.charts.Any(n => n.ChartData.Candlesticks.Count > 1);

            foreach (var chart in this.charts)
            {
                var chartWidthSum = chart.ChartData.Candlesticks.Count * chartWidth;
                var chartHeight = aspectSize.Height;
                if (isAlternatingHorizontalLabelingNecessary && chart.ChartData.Candlesticks.Count == 1)
                {
                    chartHeight -= (int)this.chartStyle.AxisLabelStyle[0].TextSize;
                }
                // Each child gets its own config from Copy() with its slot's size and offset;
                // ratio preservation is switched off so the child fills the slot instead of
                // re-fitting it.
                var clonedChartDrawConfig = chartDrawConfig.Copy();
                clonedChartDrawConfig.Width = chartWidthSum;
                clonedChartDrawConfig.Height = chartHeight;
                clonedChartDrawConfig.OffsetX = offsetX;
                clonedChartDrawConfig.OffsetY = offsetY;
                clonedChartDrawConfig.PreserveRatio = false;
                var rect = chart.DrawChart(clonedChartDrawConfig, canvas);
                chartsRect.Add(rect);
                // Slots advance by width plus margin, the same steps UpdateSlider uses to find
                // which child x falls into.
                offsetX = offsetX + chartWidthSum + this.chartStyle.MarginBetweenCharts;
                this.chartWidths.Add(chartWidthSum);
            }
            return chartsRect.MergeRects();
        }

        /// <summary>
        /// Nothing is recomputed: returns the slider data adopted by the last successful
        /// UpdateSlider, or the initial empty one.
        /// </summary>
        public ISliderData RecalculateSliderData()
        {
            return this.SliderData;
        }

        /// <summary>
        /// Each slot's right boundary includes the following margin, so a point in a gap belongs to
        /// the chart on its left. Example: start offset 0, widths 360 and 480, margin 20: x = 370
        /// is below 380 and goes to the first chart, x = 500 is below 880 and goes to the second,
        /// and x of 880 or more returns false.
        /// </summary>
        public bool UpdateSlider(float x, float y)
        {
            var chartNumber = 0;
            var offsetX = this.startOffsetX;
            foreach (var chartWidth in this.chartWidths)
            {
                offsetX += chartWidth + this.chartStyle.MarginBetweenCharts;
                if (x < offsetX)
                {
                    var updated = this.charts[chartNumber].UpdateSlider(x, y);
                    if (updated)
                    {
                        this.SliderData = this.charts[chartNumber].SliderData;
                    }
                    return updated;
                }
                chartNumber++;
            }
            return false;
        }

        /// <summary>
        /// Children are built in ascending Order, which fixes their left-to-right placement and the
        /// indexes UpdateSlider uses.
        /// </summary>
        private IList<CandlestickChart> CreateCharts(IList<Contract.Model.CandlestickChart> chartData)
        {
            var charts = new List<CandlestickChart>();
            foreach (var data in chartData.OrderBy(n => n.Order))
            {
                var chart = new CandlestickChart(this.chartStyle, this.chartTranslationProvider, this.drawableBuilderFactory, this.drawEngine, this.interpolationService, this.chartUnitFormatProvider, this.chartUnitProvider, statistic, this.config, data);
                charts.Add(chart);
            }
            return charts;
        }
    }
}
