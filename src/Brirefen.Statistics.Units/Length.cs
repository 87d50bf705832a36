/*
 * Stores a length as a double number of meters and converts it to and from millimeters,
 * centimeters, kilometers, feet, inches, yards and ClassersStaple. From and ConvertTo are parallel
 * if-chains that map a LengthUnit to a factory or to a read-only property. Each factory scales
 * into meters and each property scales back out of them. Equality, hashing and ToString depend
 * only on the stored meter value.
 */
using System;
using System.Linq;
using Brirefen.Statistics.Units.Exceptions;

namespace Brirefen.Statistics.Units
{
    public struct Length
    {
        /// <summary>
        /// A null unit defaults to Meter. The value is normalized by From before the meter figure
        /// is stored.
        /// </summary>
        public Length(double value, LengthUnit? lengthUnit = null) : this(From(value, lengthUnit ?? LengthUnit.Meter).Meters)
        { }

        /// <summary>
        /// A one-argument call binds here, not to the overload above, because C# prefers the
        /// candidate with no omitted optional parameters. Every factory depends on that to avoid a
        /// loop between From and the constructor.
        /// </summary>
        public Length(double meters)
        {
            Meters = meters;
        }

        public static Length From(double value, LengthUnit sourceUnit)
        {
            if (sourceUnit == LengthUnit.Centimeter) return FromCentimeters(value);
            if (sourceUnit == LengthUnit.Foot) return FromFeet(value);
            if (sourceUnit == LengthUnit.Inch) return FromInches(value);
            if (sourceUnit == LengthUnit.Kilometer) return FromKilometers(value);
            if (sourceUnit == LengthUnit.Meter) return FromMeters(value);
            if (sourceUnit == LengthUnit.Millimeter) return FromMillimeters(value);
            if (sourceUnit == LengthUnit.Yard) return FromYards(value);
            if (sourceUnit == LengthUnit.ClassersStaple) return FromClassersStaple(value);

            // Reached only when no check above matched; the exception carries the base unit and
            // the requested unit as strings.
            throw new UnitConversionException(BaseUnit.ToString(), sourceUnit.ToString());
        }

        public double ConvertTo(LengthUnit targetUnit)
        {
            if (targetUnit == LengthUnit.Centimeter) return Centimeters;
            if (targetUnit == LengthUnit.Foot) return Feet;
            if (targetUnit == LengthUnit.Inch) return Inches;
            if (targetUnit == LengthUnit.Kilometer) return Kilometers;
            if (targetUnit == LengthUnit.Meter) return Meters;
            if (targetUnit == LengthUnit.Millimeter) return Millimeters;
            if (targetUnit == LengthUnit.Yard) return Yards;
            if (targetUnit == LengthUnit.ClassersStaple) return ClassersStaple;

            throw new UnitConversionException(BaseUnit.ToString(), targetUnit.ToString());
        }

        public static Length FromMillimeters(double millimeters)
        {
            return new Length(millimeters * 0.001);
        }

        public static Length FromCentimeters(double centimeters)
        {
            return new Length(centimeters * 0.01);
        }

        public static Length FromMeters(double meters)
        {
            return new Length(meters);
        }

        public static Length FromKilometers(double kilometers)
        {
            return new Length(kilometers * 1_000);
        }

        public static Length FromFeet(double feet)
        {
            return new Length(feet * 0.3048);
        }

        public static Length FromInches(double inches)
        {
            return new Length(inches * 0.0254);
        }

        public static Length FromYards(double yards)
        {
            return new Length(yards * 0.9144);
        }

        public static Length FromClassersStaple(double classersStaple)
        {
            const double thirtySecondsPerInch = 32;
            const double metersPerInch = 0.0254;

            // Divides by 32 and then scales by meters per inch. So 32 ClassersStaple is 32 / 32 *
            // 0.0254 = 0.0254 m, one inch.
            return new Length(classersStaple / thirtySecondsPerInch * metersPerInch);
        }

        public double Millimeters { get { return Meters * 1_000; } }
        public double Centimeters { get { return Meters * 100; } }
        public double Meters { get; }
        public double Kilometers { get { return Meters / 1_000; } }
        public double Feet { get { return Meters / 0.3048; } }
        /// <summary>
        /// Multiplies by a constant close to 1 / 0.0254 instead of dividing by 0.0254, so 0.0254 m
        /// reads as about 1 inch.
        /// </summary>
        public double Inches { get { return Meters * 39.37007874015748; } }
        public double Yards { get { return Meters / 0.9144; } }
        public double ClassersStaple
        {
            get
            {
                const double thirtySecondsPerInch = 32;
                const double metersPerInch = 0.0254;

                // Inverse of FromClassersStaple: 0.0254 m * 32 / 0.0254 gives 32.
                return Meters * thirtySecondsPerInch / metersPerInch;
            }
        }

        private static LengthUnit BaseUnit => LengthUnit.Meter;

        public override string ToString()
        {
            return ToString(BaseUnit);
        }

        public string ToString(LengthUnit lengthUnit)
        {
            // Public, so callers can print in any listed unit. The number is formatted with the
            // current culture and followed by a space and the unit's string form.
            return $"{ConvertTo(lengthUnit)} {lengthUnit}";
        }

        #region Equality

        public static bool operator ==(Length length1, Length length2)
        {
            // Boxes both values and falls through to the private Equals, which compares meters
            // with double.Equals. The comparison is exact, so lengths built from different units
            // can differ by rounding even when they mean the same amount.
            return Object.Equals(length1, length2);
        }
        public static bool operator !=(Length length1, Length length2)
        {
            return !(length1 == length2);
        }
        public override bool Equals(object? obj)
        {
            if (obj == null) return false;
            return obj is Length other && Equals(other);
        }
        private bool Equals(Length other)
        {
            return Meters.Equals(other.Meters);
        }
        public override int GetHashCode()
        {
            return Meters.GetHashCode();
        }
        #endregion

        /// <summary>
        /// Array copied from LengthUnit.All once, when Length is first initialized, in the order
        /// All yields.
        /// </summary>
        public static LengthUnit[] Units { get; } = LengthUnit.All.ToArray();
    }
}
