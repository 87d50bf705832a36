/*
 * Checks the chart library by building statistic models in code, letting the chart factory turn
 * them into charts and drawing those with SkiaSharp onto a white 960 by 640 surface, then judging
 * the drawn area by pixel colour and the slider by its intersection points. Other tests call the
 * axis helper, the interpolation service and a transformed rect directly. Every test resolves from
 * one Unity container shared by the class, which holds the logging and chart modules' services
 * plus a Host object answering the providers the chart module needs. Build picks a chart kind by
 * its string, and Draw returns only the pixels inside the rect the chart reports it drew on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brirefen.Statistics.Chart;
using Brirefen.Statistics.Chart.Contract;
using Brirefen.Statistics.Chart.Contract.Charts;
using Brirefen.Statistics.Chart.Contract.Extensions;
using Brirefen.Statistics.Chart.Contract.Factory;
using Brirefen.Statistics.Chart.Contract.Model;
using Brirefen.Statistics.Chart.Contract.Required;
using Brirefen.Statistics.Chart.Contract.Services;
using Brirefen.Statistics.Chart.Drawables;
using Brirefen.Statistics.Chart.Extensions;
using Brirefen.Statistics.Chart.Helper;
using Brirefen.Statistics.Chart.Transformation;
using Brirefen.Statistics.Logging;
using Brirefen.Statistics.Logging.Contract.Required;
using Brirefen.Statistics.Units;
using Prism.Unity;
using SkiaSharp;
using Xunit;

namespace Brirefen.Statistics.Tests
{
    public class ChartTests
    {
        /// <summary>
        /// Static, so it is built once when the class is first used and every test resolves from
        /// the same registrations.
        /// </summary>
        private static readonly UnityContainerExtension Container = CreateContainer();

        /// <summary>
        /// Each kind string is one case of Build's switch; a string matching no case would give a
        /// statistic with no chart at all.
        /// </summary>
        [Theory]
        [InlineData("multiline")]
        [InlineData("candlestick")]
        [InlineData("multicandlestick")]
        [InlineData("multipolyline")]
        public void EveryChartTypeDrawsItsDataAndMovesItsSlider(string kind)
        {
            var (chart, pixels) = Draw(Build(kind));

            // Over 100 pixels must fall in the strong red range that IsData accepts, which this
            // test takes as the drawn data.
            Assert.True(pixels.Count(IsData) > 100);
            // More than half of the drawn area must stay white, so the chart has not painted over
            // its whole plot.
            Assert.True(pixels.Count(c => c == SKColors.White) > pixels.Length / 2, "the plot is covered");
            // 480, 320 is the centre of the 960 by 640 surface; the slider placed there must be
            // accepted and meet at least one line, node or candle.
            Assert.True(chart.UpdateSlider(480, 320));
            Assert.NotEmpty(chart.SliderData.IntersectionPoints);
            // RecalculateSliderData must hand back the very SliderData object, not a new one.
            Assert.Same(chart.RecalculateSliderData(), chart.SliderData);
        }

        [Fact]
        public void MultilineClipsALineThatLeavesTheVerticalRangeAtBothEnds()
        {
            // The 95 line runs from 0.5 to 20 on a vertical axis of 1 to 10, so it leaves it below
            // and above; the 50 line runs from 8 to 2 and stays inside. On the log axes the 95
            // line reaches 10 at about 65 tex, some 81 percent of the way from 10 to 100.
            var (chart, _) = Draw(Build("multiline"));

            // Near the right border only the line within range is met; the clipped one ended before.
            Assert.True(chart.UpdateSlider(880, 0));
            // Exactly one intersection may remain, and its Y must lie within the 640 pixel height.
            Assert.InRange(Assert.Single(chart.SliderData.IntersectionPoints).Y, 0, 640);
        }

        [Fact]
        public void MultiCandlestickDrawsNoSliderWithoutIntersectionPointsWhenAskedSo()
        {
            // The slider is never moved before drawing, so it has no intersection points and, with
            // the flag false, no pixel may fall in the blue range of IsSlider.
            var (_, pixels) = Draw(Build("multicandlestick"), sliderWithoutIntersectionPoints: false);

            Assert.DoesNotContain(pixels, IsSlider);
        }

        [Fact]
        public void LogarithmicAxisPlacesValuesByTheirLogarithm()
        {
            // From 1 to 100 over 100 units: log 10 is half of log 100, so 10 lands at 50, and 50
            // maps back to 10 to nine places.
            Assert.Equal(50, AxisHelper.GetValueOnAxis(1, 100, 100, 10, AxisType.Logarithmic));
            Assert.Equal(10, AxisHelper.GetValueBackOnAxis(1, 100, 100, 50, AxisType.Logarithmic), 9);
            // On a linear axis from 0 to 100 over 100 units, 10 stays at 10.
            Assert.Equal(10, AxisHelper.GetValueOnAxis(0, 100, 100, 10, AxisType.Linear));
        }

        // The line (2|10)-(8|40) is straight on the drawn axes, so its middle lies at the middle of both axes.
        [Theory]
        [InlineData(AxisType.Linear, AxisType.Linear, 5, 25)]
        [InlineData(AxisType.Linear, AxisType.Logarithmic, 4, 25)]
        [InlineData(AxisType.Logarithmic, AxisType.Linear, 5, 20)]
        [InlineData(AxisType.Logarithmic, AxisType.Logarithmic, 4, 20)]
        public void InterpolationFollowsTheLineAsDrawnOnTheAxes(AxisType vertical, AxisType horizontal, double x, double expected)
        {
            // Worked values: on a logarithmic horizontal axis the middle of 2 and 8 is 4, since
            // 4/2 equals 8/4; on a logarithmic vertical axis the middle of 10 and 40 is 20, since
            // 20/10 equals 40/20.
            var service = Container.Resolve<IInterpolationService>();
            var line = new Line { StartHorizontalValue = 2, StartVerticalValue = 10, EndHorizontalValue = 8, EndVerticalValue = 40 };

            Assert.Equal(expected, service.Interpolate(new ContinuousAxis { AxisType = vertical }, new ContinuousAxis { AxisType = horizontal }, line, x), 9);
            // At the line's end, x = 8, every axis combination must give the end value 40.
            Assert.Equal(40, service.Interpolate(new ContinuousAxis { AxisType = vertical }, new ContinuousAxis { AxisType = horizontal }, line, 8), 9);
        }

        [Fact]
        public void UspOfAValueIsInterpolatedBetweenTheCandlestickPercentiles()
        {
            var service = Container.Resolve<IInterpolationService>();
            var candle = Candle("a");

            // 11 lies between the 50th percentile at 10 and the 75th at 12.5, 0.4 of the way, so
            // 50 + 0.4 × 25 = 60.
            Assert.Equal(60, service.InterpolateUspFromCandlestick(candle, 11));
            // A value below the lowest percentile gives 0, and one above the highest gives 99.
            Assert.Equal(0, service.InterpolateUspFromCandlestick(candle, 3));
            Assert.Equal(99, service.InterpolateUspFromCandlestick(candle, 18));
        }

        [Fact]
        public void TransformedRectKeepsItsCentreOnTheTransformedCentre()
        {
            var scaleYTwice = new FixedAxisDescriptionChartTransformation(0, 0, 1, 2, 0, 0, 100, 100, SKRect.Empty);

            var rect = new DrawableRect(0, 0, 40, 10, true).Transform(scaleYTwice);

            // Top 5 and bottom 15 describe a rect still 10 high, now centred on 10.
            Assert.Equal(5, rect.Top);
            Assert.Equal(15, rect.Bottom);
        }

        /// <summary>
        /// Strong red with little green and blue; these thresholds decide what counts as data.
        /// </summary>
        private static bool IsData(SKColor c) => c.Red > 200 && c.Green < 100 && c.Blue < 100;

        /// <summary>
        /// Blue above 120 with red below 60 counts as slider colour.
        /// </summary>
        private static bool IsSlider(SKColor c) => c.Blue > 120 && c.Red < 60;

        // Draws the chart onto a white surface and returns it and the pixels of the area it drew on.
        private static (IChart Chart, SKColor[] Pixels) Draw(Statistic statistic, bool sliderWithoutIntersectionPoints = true)
        {
            // The slider is enabled at creation; whether it is drawn without intersection points
            // is chosen later, in the draw config.
            var chart = Container.Resolve<IChartFactory>().CreateChart(statistic, new ChartConfig { SliderEnabled = true });
            using var surface = SKSurface.Create(new SKImageInfo(960, 640));
            surface.Canvas.Clear(SKColors.White);
            var config = new ChartDrawConfig { Width = 960, Height = 640, PreserveRatio = true, DrawSliderWithoutIntersectionPoints = sliderWithoutIntersectionPoints };
            // DrawChart reports the rect it drew on; rounding it and cutting it to the surface
            // bounds keeps every pixel index below inside the 960 by 640 bitmap.
            var rect = SKRectI.Intersect(SKRectI.Round(chart.DrawChart(config, surface.Canvas.ToInterface())), new SKRectI(0, 0, 960, 640));

            using var image = surface.Snapshot();
            using var bitmap = SKBitmap.FromImage(image);
            var pixels = bitmap.Pixels;
            // Pixels are stored row after row, 960 to a row, so the pixel at x, y sits at y * 960
            // + x.
            return (chart, (from y in Enumerable.Range(rect.Top, rect.Height) from x in Enumerable.Range(rect.Left, rect.Width) select pixels[y * 960 + x]).ToArray());
        }

        private static Statistic Build(string kind)
        {
            var statistic = new Statistic { StatisticsDescription = new StatisticsDescription() };
            // Only the chart property for the chosen kind is set; the others stay unset.
            switch (kind)
            {
                case "multiline":
                    // Both axes are logarithmic: 10 to 100 tex across and 1 to 10 percent up.
                    statistic.MultiLineChart = new MultiLineChart
                    {
                        HorizontalAxis = Axis(AxisType.Logarithmic, TexUnit.Tex, 10, 100, 10, 20, 50, 100),
                        VerticalAxis = Axis(AxisType.Logarithmic, StatisticsUnit.Percent, 1, 10, 1, 2, 5, 10),
                        Lines =
                        {
                            new Line { Percentile = 50, StartHorizontalValue = 10, StartVerticalValue = 8, EndHorizontalValue = 100, EndVerticalValue = 2 },
                            new Line { Percentile = 95, StartHorizontalValue = 10, StartVerticalValue = 0.5, EndHorizontalValue = 100, EndVerticalValue = 20 }
                        }
                    };
                    break;
                case "candlestick":
                    statistic.CandlestickCharts = new List<CandlestickChart> { Candles(1, "a", "b") };
                    break;
                case "multicandlestick":
                    // Two candlestick charts, ordered 1 and 2, each with its own two step keys.
                    statistic.CandlestickCharts = new List<CandlestickChart> { Candles(1, "a", "b"), Candles(2, "c", "d") };
                    break;
                case "multipolyline":
                    // The step keys a, b and c match the node keys that Poly makes, so each of its
                    // three values lands on one step.
                    statistic.MultiPolylineChart = new MultiPolylineChart
                    {
                        HorizontalAxis = Steps("a", "b", "c"),
                        VerticalAxis = Axis(AxisType.Linear, StatisticsUnit.Percent, 0, 20, 0, 10, 20),
                        Polylines = new[] { Poly(5, 4, 6, 8), Poly(95, 12, 14, 18) }
                    };
                    break;
            }

            return statistic;
        }

        /// <summary>
        /// Every grid value becomes a major gridline tagged with its own text, and the unit's name
        /// is used as the label key.
        /// </summary>
        private static ContinuousAxis Axis(AxisType type, Unit unit, double start, double end, params double[] grid) => new ContinuousAxis
        {
            AxisType = type,
            AxisUnit = unit,
            AxisUnitLabelKey = unit.Name,
            Start = start,
            End = end,
            GridLines = grid.Select(v => new GridLine { Value = v, Tag = v.ToString(), IsMajor = true }).ToList()
        };

        /// <summary>
        /// Each key gets its position as Order and the same two group names, so all steps fall into
        /// one group.
        /// </summary>
        private static DiscreteValuesAxis Steps(params string[] keys) => new DiscreteValuesAxis
        {
            Gridlines = keys.Select((k, i) => new DiscreteGridline { Key = k, Tag = "Step " + k, GroupLevel1 = "G1", GroupLevel2 = "G2", Order = i }).ToList()
        };

        // Percentiles 5, 25, 50, 75, 95 at 5.5, 7.5, 10, 12.5, 14.5.
        private static Candlestick Candle(string key) => new Candlestick
        {
            HorizontalKey = key,
            PercentileValues = new[] { 5, 25, 50, 75, 95 }.Select(p => new PercentileValue { Percentile = p, Value = 10 + (p - 50) / 10.0 }).ToList()
        };

        /// <summary>
        /// Every candle of the chart carries the same five percentiles from Candle.
        /// </summary>
        private static CandlestickChart Candles(int order, params string[] keys) => new CandlestickChart
        {
            Order = order,
            DisplayPercentileLabel = true,
            HorizontalAxis = Steps(keys),
            VerticalAxis = Axis(AxisType.Linear, StatisticsUnit.Percent, 0, 20, 0, 10, 20),
            Candlesticks = keys.Select(Candle).ToList()
        };

        private static Polyline Poly(int percentile, params double[] values) => new Polyline
        {
            PercentileValue = percentile,
            Nodes = values.Select((v, i) => new Node { HorizontalKey = ((char)('a' + i)).ToString(), VerticalValue = v }).ToList()
        };

        /// <summary>
        /// The logging module is registered before the chart module, and one Host instance answers
        /// all four provider interfaces.
        /// </summary>
        private static UnityContainerExtension CreateContainer()
        {
            var registry = new UnityContainerExtension();
            new LoggingModule().RegisterServices(registry);
            new ChartModule().RegisterServices(registry);
            var host = new Host();
            registry.RegisterInstance<IChartTranslationProvider>(host);
            registry.RegisterInstance<IChartUnitFormatProvider>(host);
            registry.RegisterInstance<IChartUnitProvider>(host);
            registry.RegisterInstance<ILogDirectoryProvider>(host);
            return registry;
        }

        /// <summary>
        /// Translations return their key unchanged, number formats are fixed, every statistic gets
        /// the tex unit, and logs go to the temp folder.
        /// </summary>
        private class Host : IChartTranslationProvider, IChartUnitFormatProvider, IChartUnitProvider, ILogDirectoryProvider
        {
            public string GetTranslation(string key) => key;

            public string GetVerticalAxisNumberFormat(string brirefenProduct, string characteristic, string unit) => "0.##";

            public string GetHorizontalAxisNumberFormat(string materialStateType, string unit) => "0";

            public Unit GetUnit(Statistic statistic) => TexUnit.Tex;

            public string GetLogDirectoryPath() => Path.GetTempPath();
        }
    }
}
