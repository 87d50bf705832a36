/*
 * Draws one polyline per percentile over discrete horizontal steps, whose plot positions come from
 * GetAxisXPositions keyed by step key, inside a fixed horizontal range of 0 to 1. The overrides
 * give the base chart its ranges, grid lines, axis labels and line segments, and build the slider
 * data for a touched position. Nodes are matched to steps by HorizontalKey both when lines are
 * built and when the slider is built, so a node whose key has no position is neither drawn nor
 * shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brirefen.Statistics.Chart.Contract;
using Brirefen.Statistics.Chart.Contract.Charts;
using Brirefen.Statistics.Chart.Contract.Extensions;
using Brirefen.Statistics.Chart.Contract.Required;
using Brirefen.Statistics.Chart.Contract.Services;
using Brirefen.Statistics.Chart.Contract.Style;
using Brirefen.Statistics.Chart.Domain;
using Brirefen.Statistics.Chart.Drawables;
using Brirefen.Statistics.Chart.Extensions;
using Brirefen.Statistics.Chart.Helper;
using Brirefen.Statistics.Units;
using Brirefen.Statistics.Units.Extensions;
using AxisType = Brirefen.Statistics.Chart.Contract.Model.AxisType;
using Line = Brirefen.Statistics.Chart.Contract.Model.Line;

namespace Brirefen.Statistics.Chart.Charts
{
    /// <summary>
    /// Draws one polyline per percentile over the discrete steps of the horizontal axis (e.g. a process sequence).
    /// The steps are placed equidistantly; the slider snaps to the nearest step.
    /// </summary>
    public class MultiPolylineChart : ChartBase<Contract.Model.MultiPolylineChart>
    {
        public MultiPolylineChart(
            IMultiPolylineChartStyle chartStyle,
            IChartTranslationProvider chartTranslationProvider,
            IDrawEngine drawEngine,
            IDrawableBuilderFactory drawableBuilderFactory,
            IInterpolationService interpolationService,
            IChartUnitFormatProvider chartUnitFormatProvider,
            IChartUnitProvider chartUnitProvider,
            Contract.Model.Statistic statistic,
            ChartConfig config,
            Contract.Model.MultiPolylineChart chartData)
            : base(drawEngine, drawableBuilderFactory, chartStyle, chartTranslationProvider, interpolationService,
                 chartUnitFormatProvider, chartUnitProvider, statistic, config, chartData)
        {
        }

        /// <summary>
        /// The horizontal range is fixed at 0 to 1 rather than taken from the data, and the step
        /// positions are plotted as values within it.
        /// </summary>
        protected override double MinValueX => 0;

        protected override double MaxValueX => 1;

        /// <summary>
        /// The vertical range is the axis start and end, and CreateGridLinesY drops grid lines
        /// outside it.
        /// </summary>
        protected override double MinValueY => this.ChartData.VerticalAxis.Start;

        protected override double MaxValueY => this.ChartData.VerticalAxis.End;

        protected override ISliderData CalculateSlider(int positionX, int positionY)
        {
            // Snaps to the nearest step by turning the touched pixel into an axis value and
            // picking the position closest to it. With steps at 0, 0.5 and 1 and a value of 0.3,
            // the distances are 0.3, 0.2 and 0.7, so 0.5 wins. On a tie, the step enumerated first
            // wins because OrderBy is stable; with no positions, First throws.
            var valueX = this.GetValueFromPositionX(positionX);
            var step = this.ChartData.GetAxisXPositions().OrderBy(n => Math.Abs(n.Value - valueX)).First();
            var x = this.GetPositionFromValueX(step.Value);
            // Values are stored in the axis unit and shown in the configured unit, so both units
            // are needed for the conversion below.
            var unit = this.GetVerticalAxisUnit();
            var configuredUnit = this.GetConfiguredVerticalAxisUnit();

            var numberFormat = this.ChartUnitFormatProvider.GetVerticalAxisNumberFormat(this.Statistic.StatisticsDescription.BrirefenProduct, this.Statistic.StatisticsDescription.BrirefenProductCharacteristic, configuredUnit.Name);
            var translation = this.ChartTranslationProvider.GetUnitTranslation(configuredUnit.Name);
            var stepText = this.ChartTranslationProvider.GetTranslation(this.ChartData.GetGridLineFromAxisXPositionsBasedOnKey(step.Key).Tag);

            // The slider's own label and value are the step name, with no unit.
            var sliderData = new SliderData
            {
                X = x,
                Y = positionY,
                Text = stepText,
                ExtendSliderToAxisDescription = true,
                SliderUnit = string.Empty,
                SliderValue = stepText,
                IsLongLabel = false,
                IsLongValue = true
            };

            foreach (var polyline in this.ChartData.Polylines)
            {
                var node = polyline.Nodes.FirstOrDefault(n => n.HorizontalKey == step.Key);
                // A percentile with no node at this step gets no intersection point; no value is
                // interpolated for it.
                if (node == null)
                {
                    continue;
                }

                // The text is converted to the configured unit, but the point's Y below uses the
                // unconverted value, because the vertical range is taken from the axis in its own
                // unit.
                var valueText = node.VerticalValue.ConvertTo(unit, configuredUnit).FormatNumber(translation, numberFormat);
                sliderData.IntersectionPoints.Add(new SliderIntersectionPoint
                {
                    X = x,
                    Y = this.GetPositionFromValueY(node.VerticalValue),
                    Text = valueText,
                    PercentileValue = valueText,
                    Percentile = NumberFormatHelper.FormatNumber(polyline.PercentileValue, "%"),
                    IsLongLabel = false,
                    IsLongValue = true
                });
            }

            return sliderData;
        }

        protected override Point GetInitialSliderPosition()
        {
            // The slider starts at the largest position, the last step on the axis; Max throws
            // when there are no positions.
            return new Point(this.GetPositionFromValueX(this.ChartData.GetAxisXPositions().Values.Max()), -1);
        }

        protected override IEnumerable<HorizontalGridLine> CreateGridLinesX()
        {
            // Makes one grid line per step, carrying the untranslated tag, which CreateUnitAxesX
            // translates for the labels.
            return this.ChartData.GetAxisXPositions().Select(n => new HorizontalGridLine { Value = n.Value, Tag = this.ChartData.GetGridLineFromAxisXPositionsBasedOnKey(n.Key).Tag });
        }

        protected override IEnumerable<VerticalGridLine> CreateGridLinesY()
        {
            // Drops grid lines outside the axis range: with a range of 0 to 100, a line at 120 is
            // left out, while lines at 0 and 100 stay.
            return this.ChartData.VerticalAxis.GridLines.Select(n => n.ToVerticalGridLine()).Where(n => n.Value <= this.MaxValueY && n.Value >= this.MinValueY);
        }

        protected override IEnumerable<Line> CreateChartLines()
        {
            var positions = this.ChartData.GetAxisXPositions();
            foreach (var polyline in this.ChartData.Polylines)
            {
                // Drops nodes without a position and sorts the rest by position, so segments
                // follow the axis order rather than the node list's order.
                var nodes = polyline.Nodes.Where(n => positions.ContainsKey(n.HorizontalKey)).OrderBy(n => positions[n.HorizontalKey]).ToList();
                // Each pair of neighbouring nodes gives one segment, so three nodes give two
                // lines, and a polyline with fewer than two nodes draws nothing.
                for (var i = 1; i < nodes.Count; i++)
                {
                    yield return new Line
                    {
                        StartHorizontalValue = positions[nodes[i - 1].HorizontalKey],
                        StartVerticalValue = nodes[i - 1].VerticalValue,
                        EndHorizontalValue = positions[nodes[i].HorizontalKey],
                        EndVerticalValue = nodes[i].VerticalValue,
                        Percentile = polyline.PercentileValue
                    };
                }
            }
        }

        protected override Unit GetVerticalAxisUnit()
        {
            return this.ChartData.VerticalAxis.AxisUnit;
        }

        protected override AxisType CreateAxesScaleTypeY()
        {
            return this.ChartData.VerticalAxis.AxisType;
        }

        protected override IEnumerable<UnitAxis> CreateUnitAxesX()
        {
            var labels = this.GridValuesX.Select(n => new AxisLabel(this.ChartTranslationProvider.GetTranslation(n.Tag), n.Value));
            // Puts all step labels on a single horizontal axis with an empty title.
            return new List<UnitAxis> { new UnitAxis(string.Empty, labels) };
        }
    }
}
