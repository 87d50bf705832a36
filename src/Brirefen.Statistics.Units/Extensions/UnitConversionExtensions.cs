/*
 * Adds a ConvertTo extension on double that converts a plain number from one unit to another of
 * the same kind. It checks both units for null and returns the value unchanged when the units are
 * equal. It rejects units of different runtime types. Otherwise it picks the quantity type that
 * matches the source unit, builds that quantity from the value, and lets the quantity do the
 * conversion. A unit type with no matching branch raises NotSupportedException.
 */
using System;

namespace Brirefen.Statistics.Units.Extensions
{
    public static class UnitConversionExtensions
    {
        public static double ConvertTo(this double value, Unit sourceUnit, Unit targetUnit)
        {
            if (sourceUnit == null)
            {
                throw new ArgumentNullException(nameof(sourceUnit));
            }

            if (targetUnit == null)
            {
                throw new ArgumentNullException(nameof(targetUnit));
            }

            // Equal units end the method early, so no quantity is built.
            if (sourceUnit == targetUnit)
            {
                return value;
            }

            var sourceUnitType = sourceUnit.GetType();
            var targetUnitType = targetUnit.GetType();

            // The check compares runtime types, not declared types, so the casts to the target
            // unit type in the branches below cannot fail. For example, a LengthUnit source with a
            // MassUnit target throws here.
            if (sourceUnitType != targetUnitType)
            {
                throw ConvertToNotSupportedException(sourceUnitType, targetUnitType);
            }

            if (sourceUnit is TexUnit texSourceUnit)
            {
                return Tex.From(value, texSourceUnit).ConvertTo((TexUnit)targetUnit);
            }

            if (sourceUnit is LengthUnit lengthSourceUnit)
            {
                return Length.From(value, lengthSourceUnit).ConvertTo((LengthUnit)targetUnit);
            }

            if (sourceUnit is MassUnit massSourceUnit)
            {
                return Mass.From(value, massSourceUnit).ConvertTo((MassUnit)targetUnit);
            }

            if (sourceUnit is PerTexUnit perTexSourceUnit)
            {
                return PerTex.From(value, perTexSourceUnit).ConvertTo((PerTexUnit)targetUnit);
            }

            if (sourceUnit is TwistPerLengthUnit twistPerLengthSourceUnit)
            {
                return TwistPerLength.From(value, twistPerLengthSourceUnit).ConvertTo((TwistPerLengthUnit)targetUnit);
            }

            if (sourceUnit is AlphaUnit alphaSourceUnit)
            {
                return Alpha.From(value, alphaSourceUnit).ConvertTo((AlphaUnit)targetUnit);
            }

            if (sourceUnit is TorqueUnit torqueSourceUnit)
            {
                return Torque.From(value, torqueSourceUnit).ConvertTo((TorqueUnit)targetUnit);
            }

            // This is reached when both units share a type that none of the branches above
            // handles.
            throw ConvertToNotSupportedException(sourceUnitType, targetUnitType);
        }

        private static NotSupportedException ConvertToNotSupportedException(Type sourceUnitType, Type targetUnitType)
        {
            return new NotSupportedException(
                $"Conversion between source type ({sourceUnitType.Name}) and target type ({targetUnitType.Name}) is not supported.");
        }
    }
}
