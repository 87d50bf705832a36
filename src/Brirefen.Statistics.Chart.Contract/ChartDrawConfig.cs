/*
 * Carries the settings for one draw call: target size, offsets, the ratio and centering flags,
 * slider options and the vertical axis unit. Copy builds a new instance with every property taken
 * from this one, so a caller can reassign properties on the copy without changing the original.
 * Equals compares all ten properties by value. GetHashCode mixes only the first seven, which still
 * gives equal instances equal hashes.
 */
using System;
using System.Collections.Generic;
using Brirefen.Statistics.Units;

namespace Brirefen.Statistics.Chart.Contract
{
    public class ChartDrawConfig : IEquatable<ChartDrawConfig>
    {
        public int Width { get; set; }

        public int Height { get; set; }

        public float OffsetX { get; set; }

        public float OffsetY { get; set; }

        public bool PreserveRatio { get; set; }

        public bool DrawSliderHandle { get; set; }

        public Unit VerticalAxisUnit { get; set; }

        /// <summary>
        /// Defaults to true, unlike the other flags, which start false.
        /// </summary>
        public bool DrawSliderWithoutIntersectionPoints { get; set; } = true;

        public bool VerticallyCenterChart { get; set; }

        public bool HorizontallyCenterChart { get; set; }

        /// <summary>
        /// A property added to the class also needs to be added here and in Equals, or copies and
        /// comparisons will silently ignore it.
        /// </summary>
        public ChartDrawConfig Copy()
        {
            return new ChartDrawConfig
            {
                Width = Width,
                Height = Height,
                OffsetX = OffsetX,
                OffsetY = OffsetY,
                PreserveRatio = PreserveRatio,
                DrawSliderHandle = DrawSliderHandle,
                DrawSliderWithoutIntersectionPoints = DrawSliderWithoutIntersectionPoints,
                VerticalAxisUnit = VerticalAxisUnit,
                VerticallyCenterChart = VerticallyCenterChart,
                HorizontallyCenterChart = HorizontallyCenterChart
            };
        }

        /// <summary>
        /// Compares field by field. The float offsets use Equals, so two NaN offsets count as equal
        /// where == would not. The unit goes through the default comparer, which also accepts null
        /// units.
        /// </summary>
        public bool Equals(ChartDrawConfig other)
        {
            if (other == null)
            {
                return false;
            }

            return Width == other.Width
                && Height == other.Height
                && OffsetX.Equals(other.OffsetX)
                && OffsetY.Equals(other.OffsetY)
                && PreserveRatio == other.PreserveRatio
                && DrawSliderHandle == other.DrawSliderHandle
                && EqualityComparer<Unit>.Default.Equals(VerticalAxisUnit, other.VerticalAxisUnit)
                && DrawSliderWithoutIntersectionPoints == other.DrawSliderWithoutIntersectionPoints
                && VerticallyCenterChart == other.VerticallyCenterChart
                && HorizontallyCenterChart == other.HorizontallyCenterChart;
        }

        /// <summary>
        /// A null argument, or one of another type, becomes null through as and so yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as ChartDrawConfig);
        }

        /// <summary>
        /// Seed-and-multiply combination, where int overflow wraps in the default unchecked
        /// context. The last three flags are left out, so configs that differ only in them share a
        /// hash but still compare unequal.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 1373514660;
            hashCode = (hashCode * -1521134295) + Width.GetHashCode();
            hashCode = (hashCode * -1521134295) + Height.GetHashCode();
            hashCode = (hashCode * -1521134295) + OffsetX.GetHashCode();
            hashCode = (hashCode * -1521134295) + OffsetY.GetHashCode();
            hashCode = (hashCode * -1521134295) + PreserveRatio.GetHashCode();
            hashCode = (hashCode * -1521134295) + DrawSliderHandle.GetHashCode();
            hashCode = (hashCode * -1521134295) + EqualityComparer<Unit>.Default.GetHashCode(VerticalAxisUnit);
            return hashCode;
        }
    }
}
