/*
 * Lays out a candlestick chart on the ChartBase pipeline: X gridlines, candle positions, axis
 * labels, group spans and a horizontal value slider. Horizontal positions come from the gridlines
 * in Order, one step apart, with an extra empty step each time GroupLevel1 changes.
 * CreateGridLinesX and GetCandleStickUnitLabels compute that layout identically, so candles land
 * on their gridlines. Vertical values are clamped to the axis start and end before pixel
 * conversion. The slider turns a pointer Y into a value and reports an interpolated percentile for
 * each candle whose range spans it.
 */
namespace Brirefen.Statistics.Chart.Charts
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Drawables;
    using Domain;

    using Contract;
    using Contract.Charts;
    using Contract.Extensions;
    using Contract.Model;
    using Contract.Style;
    using Contract.Required;
    using Contract.Services;

    using Extensions;

    using Helper;

    using Units;

    #endregion

    public class CandlestickChart : ChartBase<Contract.Model.CandlestickChart>
    {
        public CandlestickChart(ICandlestickChartStyle chartStyle, IChartTranslationProvider chartTranslationProvider, IDrawableBuilderFactory drawableBuilderFactory,  IDrawEngine drawEngine, IInterpolationService interpolationService, IChartUnitFormatProvider chartUnitFormatProvider, IChartUnitProvider chartUnitProvider, Statistic statistic, ChartConfig config, Contract.Model.CandlestickChart chartData)
            : base(drawEngine, drawableBuilderFactory,chartStyle, chartTranslationProvider, interpolationService, chartUnitFormatProvider, chartUnitProvider, statistic, config, chartData)
        {
            // Horizontal from the start, matching the IsHorizontal flag set on every result of
            // CalculateSlider.
            this.SliderData = new SliderData {IsHorizontal = true};
        }

        /// <summary>
        /// X values run from 0 to the drawable width, so label values built from
        /// GetSingleStepXOffset are already in this space.
        /// </summary>
        protected override double MinValueX => 0;
        protected override double MaxValueX => this.DrawableBuilder.MaxX;
        protected override double MinValueY => this.ChartData.VerticalAxis.Start;
        protected override double MaxValueY => this.ChartData.VerticalAxis.End;

        protected override ISliderData CalculateSlider(int positionX, int positionY)
        {
            double valueY = this.GetValueFromPositionY(positionY);
            // Comparisons are strict, so a value exactly equal to a candle's lowest or highest
            // percentile value matches nothing, and a candle with no percentile values never
            // matches.
            var applicableCandlesticks = this.ChartData.Candlesticks.Where(n => n.PercentileValues.Any(pv => pv.Value < valueY) && n.PercentileValues.Any(pv => pv.Value > valueY)).ToList();

            string verticalAxisNumberFormat = this.ChartUnitFormatProvider.GetVerticalAxisNumberFormat(this.Statistic.StatisticsDescription.BrirefenProduct, this.Statistic.StatisticsDescription.BrirefenProductCharacteristic, this.ChartData.VerticalAxis.AxisUnit.Name);
            string percentileUnit = this.ChartTranslationProvider.GetUnitTranslation(this.ChartData.VerticalAxis.AxisUnit.Name);
            // With no spanning candle the text stays null, but the result still carries the
            // pointer position.
            string sliderValueText = applicableCandlesticks.Any() ? NumberFormatHelper.FormatNumber(valueY, percentileUnit, verticalAxisNumberFormat) : null;

            var result = new SliderData { X = positionX, Y = positionY, IsHorizontal = true, Text = sliderValueText, SliderUnit = "%", SliderValue = sliderValueText, IsLongLabel = true, IsLongValue = false };

            var candleStickUnitLabels = this.GetCandleStickUnitLabels();
            foreach (var candlestick in applicableCandlesticks)
            {
                // Create Intersection point
                int percentile = this.InterpolationService.InterpolateUspFromCandlestick(candlestick, valueY).Value;
                // SingleOrDefault throws if two gridlines share a key, so gridline keys must be
                // unique.
                var unitLabel = candleStickUnitLabels.SingleOrDefault(n => string.Equals(n.Key, candlestick.HorizontalKey));
                if (unitLabel == null)
                {
                    // A candle without a matching gridline gets no intersection point.
                    continue;
                }

                double percntileValueTemp = percentile;
                // X is the label's X value, not a pixel. Percentile joins the translated Group1
                // and Tag with no separator.
                var intersectionPoint = new SliderIntersectionPoint { X = unitLabel.Value, Y = positionY, Text = NumberFormatHelper.FormatNumber(percntileValueTemp, "%"), PercentileValue = NumberFormatHelper.FormatNumber(percntileValueTemp, "%"), Percentile = this.ChartTranslationProvider.GetTranslation(unitLabel.Group1) + this.ChartTranslationProvider.GetTranslation(unitLabel.Tag), IsLongLabel = true, IsLongValue = false };
                result.IntersectionPoints.Add(intersectionPoint);
            }

            return result;
        }

        protected override Domain.Point GetInitialSliderPosition()
        {
            // Places the slider on the pixel row of value 0, with X set to -1.
            return new Domain.Point(-1, this.GetPositionFromValueY(0));
        }

        protected override IEnumerable<Domain.HorizontalGridLine> CreateGridLinesX()
        {
            var horzLines = new List<Domain.HorizontalGridLine>();
            var stepSize = this.GetSingleStepXOffset();
            string previousGroupLevel1 = null;
            int level1GroupIndex = 0;

            foreach (var gl in this.ChartData.HorizontalAxis.Gridlines.OrderBy(n => n.Order))
            {
                // string.Equals(null, null) is true, so if the first GroupLevel1 is null no
                // leading empty step is added and the first line sits at 0.
                if (!string.Equals(previousGroupLevel1, gl.GroupLevel1))
                {
                    previousGroupLevel1 = gl.GroupLevel1;
                    level1GroupIndex++;
                }

                // Example with step 10 and groups A, A, B: the first A bumps the index to 1,
                // giving 10. The second A gives 20. The change to B bumps the index to 4, giving
                // 40, so an empty slot separates the groups.
                var value = (level1GroupIndex) * stepSize;
                var horzLine = new Domain.HorizontalGridLine { IsMajor = false, Tag = gl.Tag, Value = value };
                horzLines.Add(horzLine);
                level1GroupIndex++;
            }

            return horzLines;
        }

        protected override IEnumerable<Domain.VerticalGridLine> CreateGridLinesY()
        {
            // Keeps only lines inside the axis range, with both ends inclusive.
            return this.ChartData.VerticalAxis.GridLines.Select(n => n.ToVerticalGridLine()).Where(n => n.Value <= this.MaxValueY && n.Value >= this.MinValueY);
        }

        private int GetSingleStepXOffset()
        {
            // The ratio times the width is truncated to int. A ratio of 0.1 with MaxX 1000 gives a
            // step of 100.
            return (int)(this.ChartData.GetSpaceBetweenHorizontalAxisInPercent() * this.DrawableBuilder.MaxX);
        }

        protected override Unit GetVerticalAxisUnit()
        {
            return this.ChartData.VerticalAxis.AxisUnit;
        }

        protected override AxisType CreateAxesScaleTypeX()
        {
            return AxisType.Linear;
        }

        protected override AxisType CreateAxesScaleTypeY()
        {
            return this.ChartData.VerticalAxis.AxisType;
        }

        protected override IEnumerable<UnitAxis> CreateUnitAxesX()
        {
            var unitAxes = new List<UnitAxis>();

            var candleStickUnitLabels = this.GetCandleStickUnitLabels();
            var valueLabels = candleStickUnitLabels.GetValueLabels(this.ChartTranslationProvider);
            var group1Labels = candleStickUnitLabels.GetGroup1Labels(this.ChartTranslationProvider);
            var group2Labels = candleStickUnitLabels.GetGroup2Labels(this.ChartTranslationProvider);

            // The order matters: index 0 holds the value labels, the only ones
            // AddAxisValuesAndUnitsX marks as shown.
            unitAxes.Add(new UnitAxis(string.Empty, valueLabels));
            unitAxes.Add(new UnitAxis(string.Empty, group1Labels));
            unitAxes.Add(new UnitAxis(string.Empty, group2Labels));

            return unitAxes;
        }

        protected override void AddAxisValuesAndUnitsX()
        {
            for (int unitAxesIndex = 0; unitAxesIndex < this.UnitAxesX.Count; unitAxesIndex++)
            {
                var labels = this.UnitAxesX[unitAxesIndex].Labels.OrderBy(n => n.Value).ToList();
                // Counts every label, including skipped empty ones, so a label's index reflects
                // its sorted position.
                int indexer = 0;
                foreach (var axisLabel in labels)
                {
                    if (!string.IsNullOrEmpty(axisLabel.Text))
                    {
                        bool showLabel = unitAxesIndex == 0;
                        // The last argument tells the builder whether this axis has more than one
                        // label.
                        this.DrawableBuilder.AddUnitAxisXValue(this.Config.AlternatingHorizontalLabeling, 0, unitAxesIndex, indexer, this.GetPositionFromValueX(axisLabel.Value), axisLabel.Text, showLabel, labels.Count > 1);
                    }
                    indexer++;
                }
            }

            var grouping1Labels = this.GetCandleStickUnitLabels();
            foreach (string unitLabel in grouping1Labels.Select(n => n.Group2).Distinct())
            {
                if (!string.IsNullOrEmpty(unitLabel))
                {
                    // Spans are taken over label values within the same Group2, using ordinal
                    // comparison.
                    int minPosition = grouping1Labels.Where(n => string.Equals(n.Group2, unitLabel, StringComparison.Ordinal)).Select(n => n.Value).Min();
                    int maxPosition = grouping1Labels.Where(n => string.Equals(n.Group2, unitLabel, StringComparison.Ordinal)).Select(n => n.Value).Max();
                    int offset = this.GetSingleStepXOffset();
                    // Widens the span by half a step on each side, using integer division. Labels
                    // at 10 and 20 with step 10 span 5 to 25.
                    minPosition = (minPosition - offset / 2);
                    maxPosition = (maxPosition + offset / 2);
                    this.DrawableBuilder.AddGroup1Grouping(this.Config.AlternatingHorizontalLabeling, minPosition, maxPosition);
                }
            }
        }
        protected override void AddChartData()
        {
            var candleStickUnitLabels = this.GetCandleStickUnitLabels();
            // Min throws on an empty list, so the chart needs at least one horizontal gridline.
            // This value identifies the leftmost candle.
            var minCandlestickValue = candleStickUnitLabels.Min(n => n.Value);

            foreach (var candlestick in this.ChartData.Candlesticks.OrderBy(n => n.HorizontalKey))
            {
                // Only candles with exactly five percentile values are drawn. Any other count is
                // skipped without notice.
                if (candlestick.PercentileValues.Count == 5)
                {
                    // Sorting by Percentile makes values[0] and values[4] the whisker ends and
                    // values[2] the middle.
                    var values = candlestick.PercentileValues.OrderBy(n => n.Percentile).ToArray();

                    // Clamping first keeps out-of-range values at the axis edge instead of off the
                    // chart.
                    int first = this.GetPositionFromValueY(this.GetValueWithinBoundaries(values[0].Value));
                    int second = this.GetPositionFromValueY(this.GetValueWithinBoundaries(values[1].Value));
                    int third = this.GetPositionFromValueY(this.GetValueWithinBoundaries(values[2].Value));
                    int fourth = this.GetPositionFromValueY(this.GetValueWithinBoundaries(values[3].Value));
                    int fifth = this.GetPositionFromValueY(this.GetValueWithinBoundaries(values[4].Value));

                    var unitLabel = candleStickUnitLabels.SingleOrDefault(n => string.Equals(n.Key, candlestick.HorizontalKey));

                    // Recorded from the raw values, so the candle knows when a whisker end was
                    // clamped.
                    bool isFirstkValueWithinBoundaries = this.IsValueWithinBoundaries(values[0].Value);
                    bool isFifthValueWithinBoundaries = this.IsValueWithinBoundaries(values[4].Value);
                    if (unitLabel != null)
                    {
                        string firstTooltipValue = null;
                        string fifthTooltipValue = null;
                        // Percentile labels appear only on the leftmost candle, and only when the
                        // data asks for them.
                        if (this.ChartData.DisplayPercentileLabel && unitLabel.Value == minCandlestickValue)
                        {
                            firstTooltipValue = string.Format("{0}%", values[0].Percentile);
                            fifthTooltipValue = string.Format("{0}%", values[4].Percentile);
                        }
                        var candle = new CandleData(first, second, third, fourth, fifth, firstTooltipValue, fifthTooltipValue, isFirstkValueWithinBoundaries, isFifthValueWithinBoundaries);
                        this.DrawableBuilder.AddCandle(unitLabel.Value, candle);
                    }
                }
            }
        }

        private bool IsValueWithinBoundaries(double value)
        {
            // Compares the value with its clamped form, so both bounds count as inside. With range
            // 0 to 100, 100 is inside and 120 is not.
            return value == this.GetValueWithinBoundaries(value);
        }

        private double GetValueWithinBoundaries(double value)
        {
            // The maximum is checked first, so if start exceeds end, values above the end return
            // the end.
            if (value > this.MaxValueY)
            {
                return this.MaxValueY;
            }

            if (value < this.MinValueY)
            {
                return this.MinValueY;
            }

            return value;
        }

        /// <summary>
        /// Must keep the same index rules as CreateGridLinesX, or candles and X gridlines drift
        /// apart.
        /// </summary>
        private IList<CandlestickUnitLabel> GetCandleStickUnitLabels()
        {
            var candlstickUnitLabels = new List<CandlestickUnitLabel>();
            var stepSize = this.GetSingleStepXOffset();
            string previousGroupLevel1 = null;
            int level1GroupIndex = 0;

            foreach (var gl in this.ChartData.HorizontalAxis.Gridlines.OrderBy(n => n.Order))
            {
                if (!string.Equals(previousGroupLevel1, gl.GroupLevel1))
                {
                    previousGroupLevel1 = gl.GroupLevel1;
                    level1GroupIndex++;
                }

                var value = (level1GroupIndex) * stepSize;
                level1GroupIndex++;
                candlstickUnitLabels.Add(new CandlestickUnitLabel(value, gl.Tag, gl.GroupLevel1, gl.GroupLevel2, gl.Key));
            }

            return candlstickUnitLabels;
        }

    }
}
