/*
 * Converts a UnitValue to another unit, returning a new instance that keeps the source unit and
 * value and adds the rounded target value.
 */
using System;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Utils;
using Brirefen.Statistics.Units.Extensions;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class UnitValueExtensions
    {
        public static UnitValue ConvertTo(this UnitValue unitValue, string targetUnit, int decimals)
        {
            var sourceAxisUnit = AxisConverterUtility.ConvertAxisUnit(unitValue.SourceUnit);
            var targetAxisUnit = AxisConverterUtility.ConvertAxisUnit(targetUnit);
            // Math.Round uses banker's rounding, so 2.5 with 0 decimals gives 2; decimals outside
            // 0 to 15 throw ArgumentOutOfRangeException.
            var targetValue = Math.Round(UnitConversionExtensions.ConvertTo(unitValue.SourceValue, sourceAxisUnit, targetAxisUnit), decimals);

            return new UnitValue(unitValue.SourceUnit, unitValue.SourceValue, targetUnit, targetValue);
        }
    }
}
