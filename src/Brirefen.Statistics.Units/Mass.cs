/*
 * Stores a mass as a double number of grams and converts it to and from grams and kilograms. Both
 * constructors end in the gram value: the two-argument one normalizes through From, and the
 * factories scale into grams before calling the one-argument one. ConvertTo reads the matching
 * property. Equality, hashing and ToString use grams only.
 */
using System;
using System.Linq;
using Brirefen.Statistics.Units.Exceptions;

namespace Brirefen.Statistics.Units
{
    public readonly struct Mass
    {
        #region Constructors

        /// <summary>
        /// A null unit defaults to Gram. From normalizes the value, and only its gram figure is
        /// kept.
        /// </summary>
        public Mass(double value, MassUnit? massUnit = null) : this(From(value, massUnit ?? MassUnit.Gram).Grams)
        {
        }

        public Mass(double grams)
        {
            Grams = grams;
        }

        public static Mass From(double value, MassUnit sourceUnit)
        {
            if (sourceUnit == MassUnit.Gram) return FromGrams(value);
            if (sourceUnit == MassUnit.Kilogram) return FromKilograms(value);

            // Any unit not matched above falls through to UnitConversionException, which names the
            // base unit and the requested one.
            throw new UnitConversionException(BaseUnit.ToString(), sourceUnit.ToString());
        }

        #endregion

        public double ConvertTo(MassUnit targetUnit)
        {
            if (targetUnit == MassUnit.Gram) return Grams;
            if (targetUnit == MassUnit.Kilogram) return Kilograms;

            throw new UnitConversionException(BaseUnit.ToString(), targetUnit.ToString());
        }

        public static Mass FromGrams(double grams)
        {
            return new Mass(grams);
        }

        public static Mass FromKilograms(double kilograms)
        {
            // Example: 2.5 kg becomes 2500 g, and Kilograms divides by 1000 to return 2.5.
            return new Mass(kilograms * 1_000);
        }

        public double Grams { get; }
        public double Kilograms => Grams / 1_000;

        private static MassUnit BaseUnit => MassUnit.Gram;

        public override string ToString()
        {
            return ToString(BaseUnit);
        }

        public string ToString(MassUnit massUnit)
        {
            // Uses the current culture for the number, followed by a space and the unit's string
            // form.
            return string.Format("{0} {1}", ConvertTo(massUnit), massUnit);
        }

        #region Equality

        public static bool operator ==(Mass mass1, Mass mass2)
        {
            // Compares boxed copies through the private Equals. So NaN grams equal NaN grams, and
            // gram values must match exactly.
            return Object.Equals(mass1, mass2);
        }
        public static bool operator !=(Mass mass1, Mass mass2)
        {
            return !(mass1 == mass2);
        }
        public override bool Equals(object? obj)
        {
            if (obj == null) return false;
            return obj is Mass other && Equals(other);
        }

        private bool Equals(Mass other)
        {
            return Grams.Equals(other.Grams);
        }

        public override int GetHashCode()
        {
            return Grams.GetHashCode();
        }

        #endregion

        public static MassUnit[] Units { get; } = MassUnit.All.ToArray();
    }
}
