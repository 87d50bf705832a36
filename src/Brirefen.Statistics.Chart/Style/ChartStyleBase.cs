/*
 * Base chart style that owns every paint and layout constant the chart drawables read. The paints
 * are built in UpdateProperties during construction and rebuilt from scratch whenever SetTextScale
 * receives a different factor. Text paints multiply fixed base sizes by that factor and load their
 * typeface from the font provider. Because each rebuild assigns new SKPaint objects, a caller that
 * cached a paint before a scale change keeps the old size. Subclasses only override the virtual
 * axis offsets and label styles or add constants.
 */
using System;
using System.IO;
using SkiaSharp;
using Brirefen.Statistics.Chart.Contract.Providers;
using Brirefen.Statistics.Chart.Contract.Style;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Chart.Style
{
    public abstract class ChartStyleBase : IChartStyle
    {
        /// <summary>
        /// Creates a fresh SKColor on each read; this red is shared by the percentile text, data
        /// line and candle paints.
        /// </summary>
        private static SKColor BrirefenChartRed => new SKColor(Convert.ToByte(253), Convert.ToByte(2), Convert.ToByte(0));

        private const int AxisHeight = 20;
        private const int Axis1Offset = 0;
        /// <summary>
        /// These are the default offsets for the three axis rows, returned by the virtual
        /// AxisOffsets.
        /// </summary>
        private const int Axis2Offset = 20;
        private const int Axis3Offset = 20;

        /// <summary>
        /// Starts at 1, so the first build uses the base text sizes of 15, 20 and 25 unchanged.
        /// </summary>
        private float textScaleFactor = 1;
        private readonly IChartFontProvider chartFontProvider;

        protected ChartStyleBase(IChartFontProvider chartFontProvider)
        {
            Guard.ArgumentNotNull(chartFontProvider, nameof(chartFontProvider));

            // The provider must be stored before UpdateProperties runs, because every text paint
            // calls GetTypeface, which reads from it.
            this.chartFontProvider = chartFontProvider;
            UpdateProperties();
        }

        /// <summary>
        /// Replaces every property rather than mutating it; non-text paints are rebuilt too, even
        /// though the scale does not change them.
        /// </summary>
        private void UpdateProperties()
        {
            // Axis tick text has a base size of 15, so a factor of 1.5 gives 22.5.
            TextAxis = new SKPaint
            {
                Color = SKColor.Parse("#616161"),
                TextSize = GetScaledTextSize(15),
                Typeface = GetTypeface(),
                IsAntialias = true
            };
            // Large bold axis text with a base size of 25; CandlestickChartStyle uses it for its
            // second and third axis rows.
            TextAxisLarge = new SKPaint
            {
                Color = SKColor.Parse("#616161"),
                TextSize = GetScaledTextSize(25),
                Typeface = GetTypeface(),
                FakeBoldText = true,
                IsAntialias = true
            };
            TextPercentile = new SKPaint
            {
                Color = BrirefenChartRed,
                TextSize = GetScaledTextSize(20),
                Typeface = GetTypeface(),
                FakeBoldText = true,
                IsAntialias = true
            };
            MainAxis = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                Color = SKColors.DarkGray,
                StrokeWidth = 2,
                IsAntialias = true
            };
            SupportAxisMinor = new SKPaint
            {
                Style = SKPaintStyle.StrokeAndFill,
                Color = SKColors.LightGray,
                StrokeWidth = 1,
                IsAntialias = true
            };
            SupportAxisMajor = new SKPaint
            {
                Style = SKPaintStyle.StrokeAndFill,

                Color = SKColors.LightGray,
                StrokeWidth = 2,
                IsAntialias = true
            };
            DataLine = new SKPaint
            {
                Style = SKPaintStyle.StrokeAndFill,
                Color = BrirefenChartRed,
                StrokeWidth = 7,
                StrokeCap = SKStrokeCap.Round,
                IsAntialias = true
            };
            CandleLine = new SKPaint
            {
                Style = SKPaintStyle.StrokeAndFill,
                Color = BrirefenChartRed,
                StrokeWidth = 2,
                StrokeCap = SKStrokeCap.Butt,
                IsAntialias = true
            };
            CandleLine50Percent = new SKPaint
            {
                Style = SKPaintStyle.StrokeAndFill,
                Color = SKColors.White,
                StrokeWidth = 2,
                StrokeCap = SKStrokeCap.Butt,
                IsAntialias = true
            };
            CandleData = new SKPaint
            {
                Color = BrirefenChartRed,
                IsAntialias = true
            };
            SliderLine = new SKPaint
            {
                Style = SKPaintStyle.StrokeAndFill,
                StrokeWidth = 2,
                Color = SKColor.Parse("#156b99"),
                IsAntialias = true

            };
            SliderIntersectionPoint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = SKColor.Parse("#900000"),
                IsAntialias = true
            };
            SliderIntersectionPointShade = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = SKColors.White,
                IsAntialias = true
            };
            SliderTextBackground = new SKPaint
            {
                StrokeWidth = 0,
                Style = SKPaintStyle.Fill,
                Color = SKColor.Parse("#DDFFFFFF"),
                IsAntialias = true
            };

            SliderIntersectionPointText = new SKPaint
            {
                Color = SKColor.Parse("#900000"),
                TextSize = GetScaledTextSize(15),
                Typeface = GetTypeface(),
                FakeBoldText = true,
                IsAntialias = true
            };
            SliderHorizontalValueText = new SKPaint
            {
                Color = SKColor.Parse("#156b99"),
                TextSize = GetScaledTextSize(15),
                Typeface = GetTypeface(),
                FakeBoldText = true,
                IsAntialias = true
            };
            SliderHandle = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = SKColor.Parse("#156b99"),
                IsAntialias = true
            };
            SliderHandleShade = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = SKColors.White,
                IsAntialias = true
            };
        }

        public int ReferenceWidth => 960;
        public int ReferenceHeight => 640;

        public SKPaint TextAxis { get; private set; }

        public SKPaint TextAxisLarge { get; private set; }

        public SKPaint TextPercentile { get; private set; }

        public SKPaint MainAxis { get; private set; }

        public SKPaint SupportAxisMinor { get; private set; }

        public SKPaint SupportAxisMajor { get; private set; }

        public SKPaint DataLine { get; private set; }

        public SKPaint SliderLine { get; private set; }

        public SKPaint SliderIntersectionPoint { get; private set; }

        public SKPaint SliderIntersectionPointShade { get; private set; }

        public SKPaint SliderTextBackground { get; private set; }

        public SKPaint SliderIntersectionPointText { get; private set; }

        public SKPaint SliderHorizontalValueText { get; private set; }

        public int SliderIntersectionPointRadius => 4;

        public SKPaint SliderHandle { get; private set; }

        public SKPaint SliderHandleShade { get; private set; }

        /// <summary>
        /// Radii, stroke widths and the other integer sizes are fixed and do not follow the text
        /// scale factor.
        /// </summary>
        public int SliderHandleRadius => 12;

        /// <summary>
        /// Builds a new array on each read; subclasses override it to change the row offsets.
        /// </summary>
        public virtual int[] AxisOffsets => new[] { Axis1Offset, Axis2Offset, Axis3Offset };

        public int AxisLabelsXOffsetTop => 10;

        public int AxisLabelsYOffsetBottom => 15;

        public int AxisLabelsYOffsetRight => 10;

        public int MainAxisUnitOffsetRight => -30;

        public int UnitAxisWidthY => 30;

        public int AxisValueMarkerHeight => 7;

        public int AxisValueMarkerOffset => 4;

        public int GroupValueMarkerHeight => 7;

        public int GroupValueMarkerOffset => 0;

        public int CandleThickness => 10;

        public SKPaint CandleLine { get; private set; }

        public SKPaint CandleLine50Percent { get; private set; }

        public SKPaint CandleData { get; private set; }

        public int CandleLabelOffset => 5;

        /// <summary>
        /// Built on each read from the current paints, so it reflects the latest text scale. All
        /// three rows use the small axis text unless a subclass overrides this.
        /// </summary>
        public virtual SKPaint[] AxisLabelStyle => new[] { TextAxis, TextAxis, TextAxis };

        /// <summary>
        /// Uses exact float equality, so only a different factor triggers the rebuild and the
        /// repeated font loading that comes with it.
        /// </summary>
        public void SetTextScale(float factor)
        {
            if (textScaleFactor != factor)
            {
                textScaleFactor = factor;
                UpdateProperties();
            }
        }

        /// <summary>
        /// Example: a base size of 20 at factor 0.8 gives 16.
        /// </summary>
        private float GetScaledTextSize(float textSize)
        {
            return textSize * textScaleFactor;
        }

        /// <summary>
        /// Copies the whole font resource into memory and creates a typeface from those bytes. It
        /// runs once per text paint, five times per rebuild, each time with a new stream from the
        /// provider. A null stream makes CopyTo throw a NullReferenceException.
        /// </summary>
        private SKTypeface GetTypeface()
        {
            var assets = chartFontProvider.GetFont();
            var ms = new MemoryStream();
            assets.CopyTo(ms);

            return SKTypeface.FromStream(new SKMemoryStream(ms.ToArray()));
        }
    }
}
