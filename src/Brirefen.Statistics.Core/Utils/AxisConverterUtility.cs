using System;
using System.Collections.Generic;
using System.Linq;
using Brirefen.Statistics.Chart.Contract.Model;
using Brirefen.Statistics.Units;

namespace Brirefen.Statistics.Core.Utils
{
    /// <summary>
    /// Converts the axis strings of the Statistics API: axis types ("Linear", "Logarithmic") and axis units (unit names).
    /// </summary>
    public static class AxisConverterUtility
    {
        /// <summary>
        /// All unit families in one list. A name must occur only once across them, or
        /// SingleOrDefault throws InvalidOperationException.
        /// </summary>
        private static readonly IList<Unit> Units = TexUnit.All.Cast<Unit>()
            .Concat(LengthUnit.All)
            .Concat(MassUnit.All)
            .Concat(PerTexUnit.All)
            .Concat(TwistPerLengthUnit.All)
            .Concat(AlphaUnit.All)
            .Concat(TorqueUnit.All)
            .Concat(StatisticsUnit.All)
            .ToList();

        public static AxisType ConvertAxisType(string axisType)
        {
            // Enum.Parse is case-sensitive here. It throws ArgumentException for an unknown name
            // and ArgumentNullException for null.
            return (AxisType)Enum.Parse(typeof(AxisType), axisType);
        }

        /// <summary>
        /// The unit named <paramref name="axisUnit"/>; null for no unit.
        /// </summary>
        public static Unit ConvertAxisUnit(this string axisUnit)
        {
            if (axisUnit == null)
            {
                return null;
            }

            // The match is case-sensitive. An unknown name throws rather than returning null; only
            // null gives null.
            return Units.SingleOrDefault(u => string.Equals(u.Name, axisUnit, StringComparison.Ordinal))
                ?? throw new NotSupportedException($"Axis unit '{axisUnit}' is not supported.");
        }
    }
}
