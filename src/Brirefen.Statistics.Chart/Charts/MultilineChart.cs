/*
 * Draws a multi-line chart whose lines each carry a percentile, and builds the slider readout for
 * a pointer position. CreateChartLines, which CalculateSlider also uses, clips every line to the
 * vertical axis range by moving out-of-range endpoints onto the boundary along a log-log path.
 * CalculateSlider turns the pointer's x into an axis value and keeps the clipped lines that span
 * it. It labels the horizontal value, in the statistic's default unit when an auxiliary axis
 * offers it, and adds one intersection point per line with its interpolated value in the
 * configured vertical unit. The remaining overrides feed the base class axis ranges, scale types,
 * grid lines and unit axes from the chart data.
 */
using Brirefen.Statistics.Chart.Contract;
using Brirefen.Statistics.Chart.Contract.Charts;
using Brirefen.Statistics.Chart.Contract.Extensions;
using Brirefen.Statistics.Chart.Drawables;
using Brirefen.Statistics.Logging.Contract;
using Brirefen.Statistics.Units;
using Brirefen.Statistics.Units.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Brirefen.Statistics.Chart.Domain;
using AxisType = Brirefen.Statistics.Chart.Contract.Model.AxisType;
using Line = Brirefen.Statistics.Chart.Contract.Model.Line;
using SkiaSharp;
using Brirefen.Statistics.Chart.Contract.Required;
using Brirefen.Statistics.Chart.Contract.Services;
using Brirefen.Statistics.Chart.Contract.Style;
using Brirefen.Statistics.Chart.Extensions;
using Brirefen.Statistics.Chart.Helper;

namespace Brirefen.Statistics.Chart.Charts
{
    public class MultilineChart : ChartBase<Contract.Model.MultiLineChart>
    {
        public MultilineChart(
            IMultilineChartStyle chartStyle,
            IChartTranslationProvider chartTranslationProvider,
            IDrawEngine drawEngine,
            IDrawableBuilderFactory drawableBuilderFactory,
            IInterpolationService interpolationService,
            IChartUnitFormatProvider chartUnitFormatProvider,
            IChartUnitProvider chartUnitProvider,
            Contract.Model.Statistic statistic,
            ChartConfig config,
            Contract.Model.MultiLineChart chartData)
            : base(drawEngine, drawableBuilderFactory, chartStyle, chartTranslationProvider, interpolationService,
                 chartUnitFormatProvider, chartUnitProvider, statistic, config, chartData)
        {
        }

        /// <summary>
        /// Lines are filtered after clipping, so a line only counts where its clipped horizontal
        /// range includes valueX, ends inclusive. With no matching line the horizontal text stays a
        /// default tuple whose null unit leaves Text empty.
        /// </summary>
        protected override ISliderData CalculateSlider(int positionX, int positionY)
        {
            var valueX = this.GetValueFromPositionX(positionX);

            var lines = this.CreateChartLines().Where(n => n.StartHorizontalValue <= valueX && n.EndHorizontalValue >= valueX).ToList();
            // unit is the vertical axis unit the values come in; configuredUnit is the unit they
            // are converted to and labelled with.
            var unit = GetVerticalAxisUnit();
            var configuredUnit = GetConfiguredVerticalAxisUnit();

            var numberFormat = this.ChartUnitFormatProvider.GetVerticalAxisNumberFormat(this.Statistic.StatisticsDescription.BrirefenProduct, this.Statistic.StatisticsDescription.BrirefenProductCharacteristic, configuredUnit.Name);
            var translation = this.ChartTranslationProvider.GetUnitTranslation(configuredUnit.Name);
            var sliderText = lines.Any() ? this.GetSliderText(valueX) : new SliderTextTuple();
            var textResult = string.Empty;
            if (!string.IsNullOrEmpty(sliderText.Unit))
            {
                textResult = NumberFormatHelper.FormatNumber(sliderText.Value, sliderText.Unit, sliderText.NumberFormat);
            }

            // Text combines value and unit, while SliderValue and SliderUnit carry them
            // separately; SliderValue is formatted even when no line matched.
            var sliderData = new SliderData()
            {
                X = positionX,
                Y = positionY,
                Text = textResult,
                ExtendSliderToAxisDescription = true,
                SliderUnit = sliderText.Unit,
                SliderValue = Helper.NumberFormatHelper.FormatNumber(sliderText.Value, string.Empty, sliderText.NumberFormat),
                IsLongLabel = false,
                IsLongValue = true
            };

            foreach (var line in lines)
            {
                // The vertical position uses the unconverted value, because the axis is laid out
                // in the data unit; only the displayed text is converted. Text and PercentileValue
                // hold the same string, and the percentile gets a percent sign without a number
                // format.
                var value = this.InterpolationService.Interpolate(this.ChartData.VerticalAxis, this.ChartData.HorizontalAxis, line, valueX);
                var convertedVallue = value.ConvertTo(unit, configuredUnit);
                var intersectionPoint = new SliderIntersectionPoint()
                {
                    X = positionX,
                    Y = this.GetPositionFromValueY(value),
                    Text = Helper.NumberFormatHelper.FormatNumber(convertedVallue, translation, numberFormat),
                    PercentileValue = Helper.NumberFormatHelper.FormatNumber(convertedVallue, translation, numberFormat),
                    Percentile = Helper.NumberFormatHelper.FormatNumber(line.Percentile, "%", null),
                    IsLongLabel = false,
                    IsLongValue = true
                };

                sliderData.IntersectionPoints.Add(intersectionPoint);
            }

            return sliderData;
        }

        /// <summary>
        /// Shows the horizontal value in the statistic's default unit when the main axis uses
        /// another unit and exactly one auxiliary axis has the default unit; SingleOrDefault throws
        /// if several do. Otherwise the main axis value and label key are kept. The chosen label
        /// key then selects both the number format and the translated unit.
        /// </summary>
        private SliderTextTuple GetSliderText(double valueX)
        {
            var horizontalAxisDefaultUnit = this.ChartUnitProvider.GetUnit(this.Statistic);
            var axesLabelUnitKey = this.ChartData.HorizontalAxis.AxisUnitLabelKey;
            var axisLabelValue = valueX;
            if (this.ChartData.HorizontalAxis.AxisUnit != horizontalAxisDefaultUnit)
            {
                var auxAxis = this.ChartData.HorizontalAxis.AuxiliaryAxis.SingleOrDefault(n => n.AxisUnit == horizontalAxisDefaultUnit);
                if (auxAxis != null)
                {
                    axisLabelValue = axisLabelValue.ConvertTo(this.ChartData.HorizontalAxis.AxisUnit, auxAxis.AxisUnit);
                    axesLabelUnitKey = auxAxis.AxisUnitLabelKey;
                }
            }

            var horizotalNumberFormat = this.ChartUnitFormatProvider.GetHorizontalAxisNumberFormat(this.Statistic.StatisticsDescription.MaterialStateType, axesLabelUnitKey);
            var translatedUnit = this.ChartTranslationProvider.GetUnitTranslation(axesLabelUnitKey);

            return new SliderTextTuple()
            {
                Unit = translatedUnit,
                Value = axisLabelValue,
                NumberFormat = horizotalNumberFormat
            };
        }

        /// <summary>
        /// The slider starts at the right end of the horizontal range.
        /// </summary>
        protected override Domain.Point GetInitialSliderPosition()
        {
            return new Domain.Point(this.GetPositionFromValueX(this.MaxValueX), -1);
        }

        protected override IEnumerable<HorizontalGridLine> CreateGridLinesX()
        {
            return this.ChartData.HorizontalAxis.GridLines.Select(n => n.ToHorizontalGridLine());
        }

        /// <summary>
        /// Vertical grid lines outside the axis start and end are dropped, with both bounds
        /// inclusive; horizontal grid lines are taken as they are.
        /// </summary>
        protected override IEnumerable<VerticalGridLine> CreateGridLinesY()
        {
            return this.ChartData.VerticalAxis.GridLines.Select(n => n.ToVerticalGridLine()).Where(n => n.Value <= this.MaxValueY && n.Value >= this.MinValueY);
        }

        /// <summary>
        /// The vertical range is exactly the axis start and end, and CreateChartLines clips lines
        /// to it.
        /// </summary>
        protected override double MinValueY
        {
            get { return this.ChartData.VerticalAxis.Start; }
        }

        protected override double MaxValueY
        {
            get { return this.ChartData.VerticalAxis.End; }
        }

        /// <summary>
        /// Works on copies, so the lines in ChartData are left untouched. Endpoints above MaxValueY
        /// move to MaxValueY, and their horizontal value is replaced by the point where the line
        /// crosses it. Endpoints below MinValueY are then treated the same way, keeping what the
        /// first step set. Example: a line from (10, 50) to (100, 500) with MaxValueY 200 keeps its
        /// start and ends at (h, 200), h being the crossing's horizontal value. A line lying wholly
        /// above the range collapses to one point.
        /// </summary>
        protected override IEnumerable<Line> CreateChartLines()
        {
            var result = new List<Line>();
            foreach (Line line in this.ChartData.Lines)
            {
                var maxValueInLine = Math.Max(line.StartVerticalValue, line.EndVerticalValue);
                var minValueInLine = Math.Min(line.StartVerticalValue, line.EndVerticalValue);
                var lineToAdd = new Line
                {
                    StartVerticalValue = line.StartVerticalValue,
                    EndVerticalValue = line.EndVerticalValue,
                    StartHorizontalValue = line.StartHorizontalValue,
                    EndHorizontalValue = line.EndHorizontalValue,
                    Percentile = line.Percentile
                };
                // Interpolation runs only when a line leaves the range, so axes that are not
                // LogLog work until clipping is needed and then throw.
                if (maxValueInLine > this.MaxValueY)
                {
                    var interpolatedValue = this.InterpolateValue(line, this.MaxValueY, this.ChartData.VerticalAxis.AxisType);
                    lineToAdd.StartVerticalValue = line.StartVerticalValue > this.MaxValueY ? this.MaxValueY : line.StartVerticalValue;
                    lineToAdd.EndVerticalValue = line.EndVerticalValue > this.MaxValueY ? this.MaxValueY : line.EndVerticalValue;
                    lineToAdd.StartHorizontalValue = line.StartVerticalValue > this.MaxValueY ? interpolatedValue : line.StartHorizontalValue;
                    lineToAdd.EndHorizontalValue = line.EndVerticalValue > this.MaxValueY ? interpolatedValue : line.EndHorizontalValue;
                }
                if (minValueInLine < this.MinValueY)
                {
                    var interpolatedValue = this.InterpolateValue(line, this.MinValueY, this.ChartData.VerticalAxis.AxisType);
                    lineToAdd.StartVerticalValue = line.StartVerticalValue < this.MinValueY ? this.MinValueY : lineToAdd.StartVerticalValue;
                    lineToAdd.EndVerticalValue = line.EndVerticalValue < this.MinValueY ? this.MinValueY : lineToAdd.EndVerticalValue;
                    lineToAdd.StartHorizontalValue = line.StartVerticalValue < this.MinValueY ? interpolatedValue : lineToAdd.StartHorizontalValue;
                    lineToAdd.EndHorizontalValue = line.EndVerticalValue < this.MinValueY ? interpolatedValue : lineToAdd.EndHorizontalValue;
                }
                result.Add(lineToAdd);
            }
            return result;
        }

        /// <summary>
        /// Returns the horizontal value at which the line reaches valueY on log-log scales; every
        /// other axis type raises NotSupportedException.
        /// </summary>
        private double InterpolateValue(Line line, double valueY, AxisType verticalAxisAxisType)
        {
            switch (verticalAxisAxisType)
            {
                case AxisType.LogLog:
                    return this.InterpolationService.InterpolateLogLogInv(line.StartHorizontalValue, line.StartVerticalValue, line.EndHorizontalValue, line.EndVerticalValue, valueY);
                default:
                    throw new NotSupportedException($"AxisType '{verticalAxisAxisType}' is not supported.");
            }
        }
        
        protected override Unit GetVerticalAxisUnit()
        {
            return this.ChartData.VerticalAxis.AxisUnit;
        }

        protected override AxisType CreateAxesScaleTypeX()
        {
            return this.ChartData.HorizontalAxis.AxisType;
        }

        protected override AxisType CreateAxesScaleTypeY()
        {
            return this.ChartData.VerticalAxis.AxisType;
        }

        /// <summary>
        /// The main axis comes first and labels the base grid values; auxiliary axes follow in
        /// Order. Their tick values are converted from the auxiliary unit to the main unit, so each
        /// label sits on the main scale while showing its own tag.
        /// </summary>
        protected override IEnumerable<UnitAxis> CreateUnitAxesX()
        {
            var unitAxes = new List<UnitAxis>();
            var mainUnitAxisUnit = this.ChartData.HorizontalAxis.AxisUnit;
            var translatedMainAxisUnit = this.ChartTranslationProvider.GetUnitTranslation(this.ChartData.HorizontalAxis.AxisUnitLabelKey);
            var mainAxisLabels = this.GridValuesX.Select(n => new AxisLabel(n.Tag, n.Value));
            unitAxes.Add(new UnitAxis(translatedMainAxisUnit, mainAxisLabels));

            foreach (var auxAxis in this.ChartData.HorizontalAxis.AuxiliaryAxis.OrderBy(n => n.Order))
            {
                var unit = auxAxis.AxisUnit;
                var translatedAuxAxisUnit = this.ChartTranslationProvider.GetUnitTranslation(auxAxis.AxisUnitLabelKey);
                var auxAxisLabels = auxAxis.Ticks.Select(n => new AxisLabel(n.Tag, n.Value.ConvertTo(unit, mainUnitAxisUnit)));
                unitAxes.Add(new UnitAxis(translatedAuxAxisUnit, auxAxisLabels));
            }
            return unitAxes;
        }

        /// <summary>
        /// Ordinal, case-sensitive match: only exactly "Left" counts, so null, "left" or any other
        /// value gives false.
        /// </summary>
        protected override bool IsPercentilePlacedLeft()
        {
            return "Left".Equals(this.ChartData.LabelPlacement, StringComparison.Ordinal);
        }

        /// <summary>
        /// Groups the horizontal slider reading; the default instance has null text fields and a
        /// value of 0.
        /// </summary>
        private struct SliderTextTuple
        {
            public string Unit { get; set; }

            public double Value { get; set; }

            public string NumberFormat { get; set; }
        }

    }
}
