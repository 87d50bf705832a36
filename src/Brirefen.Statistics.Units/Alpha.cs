/*
 * Holds an alpha quantity as one double in the Am unit and converts it to and from the Ae and Atex
 * units. Every construction path goes through From, which picks a per-unit factory. Each factory
 * multiplies into Am and calls the one-argument constructor. The read side divides the stored
 * value by the same factor, so ConvertTo reverses From. Equality, hashing and ToString all use the
 * stored Am value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brirefen.Statistics.Units.Exceptions;

namespace Brirefen.Statistics.Units
{
    public readonly struct Alpha
    {
        /// <summary>
        /// A null unit defaults to Am. The value is built by From first and only its AlphaMeter is
        /// copied in, so this overload never stores an unconverted number.
        /// </summary>
        public Alpha(double value, AlphaUnit? alpha = null) : this(From(value, alpha ?? AlphaUnit.Am).AlphaMeter) { }
        /// <summary>
        /// A call with one argument binds here rather than to the overload above, because C#
        /// prefers the candidate with no omitted optional parameters. The factories rely on that;
        /// otherwise From and the constructor would call each other endlessly.
        /// </summary>
        public Alpha(double alphaMeter)
        {
            AlphaMeter = alphaMeter;
        }
        public static Alpha From(double value, AlphaUnit sourceUnit)
        {
            if (sourceUnit == AlphaUnit.Am) return FromAlphaMeter(value);
            if (sourceUnit == AlphaUnit.Ae) return FromAlphaEnglish(value);
            if (sourceUnit == AlphaUnit.Atex) return FromAlphaTex(value);
            else throw new UnitConversionException(BaseUnit.ToString(), sourceUnit.ToString());
        }

        public static Alpha FromAlphaMeter(double value)
        {
            return new Alpha(value);
        }

        private static Alpha FromAlphaEnglish(double value)
        {
            // Example: 1 Ae becomes 30.303 Am, and AlphaEnglish divides by the same factor to give
            // back about 1.
            return new Alpha(value * 30.303);
        }

        private static Alpha FromAlphaTex(double value)
        {
            return new Alpha(value * 0.031631556);
        }

        public double ConvertTo(AlphaUnit targetUnit)
        {
            if (targetUnit == AlphaUnit.Am) return AlphaMeter;
            if (targetUnit == AlphaUnit.Ae) return AlphaEnglish;
            if (targetUnit == AlphaUnit.Atex) return AlphaTex;
            else throw new UnitConversionException(BaseUnit.ToString(), targetUnit.ToString());
        }

        public double AlphaMeter { get; }
        public double AlphaEnglish => AlphaMeter / 30.303;
        public double AlphaTex => AlphaMeter / 0.031631556;

        private static AlphaUnit BaseUnit => AlphaUnit.Am;

        public override string ToString()
        {
            return ToString(BaseUnit);
        }

        private string ToString(AlphaUnit alphaUnit)
        {
            return $"{ConvertTo(alphaUnit)} {alphaUnit}";
        }

        #region Equality

        public static bool operator ==(Alpha alpha1, Alpha alpha2)
        {
            // Object.Equals boxes both sides and ends in the private Equals below, which uses
            // double.Equals. So two NaN values count as equal here, unlike with == on plain
            // doubles.
            return Object.Equals(alpha1, alpha2);
        }
        public static bool operator !=(Alpha alpha1, Alpha alpha2)
        {
            return !(alpha1 == alpha2);
        }
        
        public override bool Equals(object? obj)
        {
            if (obj == null) return false;
            return obj is Alpha other && Equals(other);
        }

        private bool Equals(Alpha other)
        {

            return AlphaMeter.Equals(other.AlphaMeter);
        }

        public override int GetHashCode()
        {
            return AlphaMeter.GetHashCode();
        }
        #endregion

        public static IEnumerable<AlphaUnit> Units { get; } = AlphaUnit.All.ToArray();
    }
}
