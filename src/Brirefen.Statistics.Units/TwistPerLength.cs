/*
 * Stores a twist rate as a double in twists per meter and converts it to and from twists per inch
 * and per yard. From hands each unit to a factory that multiplies into the per-meter value.
 * ConvertTo returns a property that divides by the same factor, so the two directions are inverses
 * apart from rounding. Equality, hashing and ToString use the per-meter value.
 */
using System;
using System.Linq;
using Brirefen.Statistics.Units.Exceptions;

namespace Brirefen.Statistics.Units
{
    public readonly struct TwistPerLength
    {
        /// <summary>
        /// A null unit defaults to TperM. From normalizes the value before the per-meter figure is
        /// stored.
        /// </summary>
        public TwistPerLength(double value, TwistPerLengthUnit? twistPerLengthUnit = null) : this(From(value, twistPerLengthUnit ?? TwistPerLengthUnit.TperM).TwistsPerMeter)
        { }

        /// <summary>
        /// Single-argument calls land here because C# prefers the overload with no omitted optional
        /// parameters. This keeps the factories from looping back into From.
        /// </summary>
        public TwistPerLength(double twistsPerMeter)
        {
            TwistsPerMeter = twistsPerMeter;
        }

        public static TwistPerLength From(double value, TwistPerLengthUnit sourceUnit)
        {
            if (sourceUnit == TwistPerLengthUnit.TperM) return FromTwistsPerMeter(value);
            if (sourceUnit == TwistPerLengthUnit.TperInch) return FromTwistsPerInch(value);
            if (sourceUnit == TwistPerLengthUnit.TperYard) return FromTwistsPerYard(value);

            throw new UnitConversionException(BaseUnit.ToString(), sourceUnit.ToString());
        }

        public static TwistPerLength FromTwistsPerMeter(double value)
        {
            return new TwistPerLength(value);
        }

        private static TwistPerLength FromTwistsPerInch(double value)
        {
            // Example: 10 twists per inch becomes 393.7 per meter, and TwistsPerInch divides by
            // 39.37 to return 10.
            return new TwistPerLength(value * 39.37);
        }

        private static TwistPerLength FromTwistsPerYard(double value)
        {
            // Example: 100 per yard becomes 109.36 per meter, and TwistsPerYard divides by 1.0936
            // to return 100.
            return new TwistPerLength(value * 1.0936);
        }

        public double ConvertTo(TwistPerLengthUnit targetUnit)
        {
            if (targetUnit == TwistPerLengthUnit.TperM) return TwistsPerMeter;
            else if (targetUnit == TwistPerLengthUnit.TperInch) return TwistsPerInch;
            else if (targetUnit == TwistPerLengthUnit.TperYard) return TwistsPerYard;

            // Reached only when no branch above matched; the exception names the base unit and the
            // requested one.
            throw new UnitConversionException(BaseUnit.ToString(), targetUnit.ToString());
        }

        public double TwistsPerMeter { get; }
        public double TwistsPerInch { get { return TwistsPerMeter / 39.37; } }
        public double TwistsPerYard { get { return TwistsPerMeter / 1.0936; } }

        private static TwistPerLengthUnit BaseUnit => TwistPerLengthUnit.TperM;

        public override string ToString()
        {
            return ToString(BaseUnit);
        }

        private string ToString(TwistPerLengthUnit twistPerLengthUnit)
        {
            return $"{ConvertTo(twistPerLengthUnit)} {twistPerLengthUnit}";
        }

        #region Equality

        public static bool operator ==(TwistPerLength twistPerLength1, TwistPerLength twistPerLength2)
        {
            // Boxes both sides and compares the per-meter values with double.Equals, so the match
            // is exact and NaN equals NaN.
            return Object.Equals(twistPerLength1, twistPerLength2);
        }
        public static bool operator !=(TwistPerLength twistPerLength1, TwistPerLength twistPerLength)
        {
            return !(twistPerLength1 == twistPerLength);
        }

        public override bool Equals(object? obj)
        {
            if (obj == null) return false;
            return obj is TwistPerLength other && Equals(other);
        }

        private bool Equals(TwistPerLength other)
        {

            return TwistsPerMeter.Equals(other.TwistsPerMeter);
        }

        public override int GetHashCode()
        {
            return TwistsPerMeter.GetHashCode();
        }

        #endregion

        /// <summary>
        /// Array copied from TwistPerLengthUnit.All once, during type initialization, in the order
        /// All yields.
        /// </summary>
        public static TwistPerLengthUnit[] Units { get; } = TwistPerLengthUnit.All.ToArray();
    }
}
