/*
 * Stores a per-tex quantity as a double in GramPerTex and converts it to and from CnPerTex and
 * Rkm. From picks a factory that scales into GramPerTex and hands the result to the one-argument
 * constructor. ConvertTo reads the matching property, which scales back out. Equality, hashing and
 * ToString use the stored GramPerTex value.
 */
using Brirefen.Statistics.Units.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brirefen.Statistics.Units
{
    public readonly struct PerTex
    {
        public double GramPerTex { get; }

        /// <summary>
        /// Divides by 1.02, the inverse of FromCnPerTex: 10.2 GramPerTex reads as 10 CnPerTex.
        /// </summary>
        public double CnPerTex => GramPerTex / 1.02;

        /// <summary>
        /// Rkm carries the same number as GramPerTex, with no scaling in either direction.
        /// </summary>
        public double Rkm => GramPerTex;

        private static PerTexUnit BaseUnit => PerTexUnit.GramPerTex;

        /// <summary>
        /// A null unit defaults to GramPerTex. From normalizes the value before it is stored.
        /// </summary>
        public PerTex(double value, PerTexUnit? perTexUnit = null) : this(From(value, perTexUnit ?? PerTexUnit.GramPerTex).GramPerTex)
        { }

        public PerTex(double gramPerTex)
        {
            GramPerTex = gramPerTex;
        }

        public static PerTex From(double value, PerTexUnit sourceUnit)
        {
            if (sourceUnit == PerTexUnit.GramPerTex) return FromGramsPerTex(value);
            if (sourceUnit == PerTexUnit.CnPerTex) return FromCnPerTex(value);
            if (sourceUnit == PerTexUnit.Rkm) return FromRkm(value);
            else throw new UnitConversionException(BaseUnit.ToString(), sourceUnit.ToString());
        }

        public double ConvertTo(PerTexUnit targetUnit)
        {
            if (targetUnit == PerTexUnit.GramPerTex) return GramPerTex;
            if (targetUnit == PerTexUnit.CnPerTex) return CnPerTex;
            if (targetUnit == PerTexUnit.Rkm) return Rkm;
            else throw new UnitConversionException(BaseUnit.ToString(), targetUnit.ToString());
        }

        private static PerTex FromCnPerTex(double value)
        { 
            return new PerTex(value * 1.02);
        }

        public static PerTex FromGramsPerTex(double value)
        {
            return new PerTex(value);
        }

        private static PerTex FromRkm(double value)
        {
            // Identical to FromGramsPerTex, so the two produce equal values for the same input.
            return new PerTex(value);
        }

        public override string ToString()
        {
            return ToString(BaseUnit);
        }

        private string ToString(PerTexUnit perTexUnit)
        {
            return $"{ConvertTo(perTexUnit)} {perTexUnit}";
        }

        #region Equality

        public static bool operator ==(PerTex perTex1, PerTex perTex2)
        {
            // Boxes both sides and ends in double.Equals on GramPerTex, so the match is exact and
            // NaN matches NaN.
            return Object.Equals(perTex1, perTex2);
        }
        public static bool operator !=(PerTex perTex1, PerTex perTex2)
        {
            return !(perTex1 == perTex2);
        }

        public override bool Equals(object? obj)
        {
            if (obj == null) return false;
            return obj is PerTex other && Equals(other);
        }

        private bool Equals(PerTex other)
        {

            return GramPerTex.Equals(other.GramPerTex);
        }

        public override int GetHashCode()
        {
            return GramPerTex.GetHashCode();
        }
        #endregion

        public static IEnumerable<PerTexUnit> Units { get; } = PerTexUnit.All.ToArray();
    }
}
