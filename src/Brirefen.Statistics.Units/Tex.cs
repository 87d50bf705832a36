/*
 * Stores a value in tex and converts it to and from decitex, centitex, millitex, kilotex, Ne, Nm,
 * GrainPerYard and Den. Decimal prefixes and Den use linear factors, while Ne and Nm are
 * reciprocal, so a larger count means fewer tex. From sends each unit to a factory that computes
 * tex and calls the one-argument constructor, and ConvertTo returns the matching property. Unlike
 * the other structs in this set, Tex exposes a public typed Equals through IEquatable<Tex>.
 */
using Brirefen.Statistics.Units.Exceptions;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Brirefen.Statistics.Units
{
    public readonly struct Tex : IEquatable<Tex>
    {
        /// <summary>
        /// A null unit defaults to Tex. The value goes through From before it is stored.
        /// </summary>
        public Tex(double value, TexUnit? texUnit = null) : this(From(value, texUnit ?? TexUnit.Tex).Value)
        { }

        /// <summary>
        /// One-argument calls bind here because C# prefers the overload with no omitted optional
        /// parameters. This keeps the factories from looping back into From.
        /// </summary>
        public Tex(double tex)
        {
            Value = tex;
        }

        public static Tex From(double value, TexUnit sourceUnit)
        {
            if (sourceUnit == TexUnit.Tex) return FromTex(value);
            if (sourceUnit == TexUnit.Dtex) return FromDecitex(value);
            if (sourceUnit == TexUnit.Ctex) return FromCentitex(value);
            if (sourceUnit == TexUnit.Mtex) return FromMillitex(value);
            if (sourceUnit == TexUnit.Ktex) return FromKilotex(value);
            if (sourceUnit == TexUnit.Ne) return FromNe(value);
            if (sourceUnit == TexUnit.Nm) return FromNm(value);
            if (sourceUnit == TexUnit.GrainPerYard) return FromGrainPerYard(value);
            if (sourceUnit == TexUnit.Den) return FromDen(value);
            else throw new UnitConversionException(BaseUnit.ToString(), sourceUnit.ToString());
        }

        public double ConvertTo(TexUnit targetUnit)
        {
            if (targetUnit == TexUnit.Tex) return Value;
            if (targetUnit == TexUnit.Dtex) return Decitex;
            if (targetUnit == TexUnit.Ctex) return Centitex;
            if (targetUnit == TexUnit.Mtex) return Millitex;
            if (targetUnit == TexUnit.Ktex) return Kilotex;
            if (targetUnit == TexUnit.Ne) return Ne;
            if (targetUnit == TexUnit.Nm) return Nm;
            if (targetUnit == TexUnit.GrainPerYard) return GrainPerYard;
            if (targetUnit == TexUnit.Den) return Den;
            else throw new UnitConversionException(BaseUnit.ToString(), targetUnit.ToString());
        }

        public static Tex FromTex(double tex)
        {
            return new Tex(tex);
        }

        public static Tex FromMillitex(double millitex)
        {
            return new Tex(millitex / 1000);
        }

        public static Tex FromDecitex(double decitex)
        {
            return new Tex(decitex / 10);
        }

        public static Tex FromCentitex(double centitex)
        {
            return new Tex(centitex / 100);
        }

        public static Tex FromKilotex(double kilotex)
        {
            return new Tex(kilotex * 1000);
        }

        public static Tex FromNe(double ne)
        {
            // Reciprocal: 20 Ne gives 1000 / (1.693 * 20) = 1000 / 33.86, about 29.53 tex. Zero
            // yields positive infinity rather than an exception.
            return new Tex(1000 / (1.693 * ne));
        }

        public static Tex FromNm(double nm)
        {
            // Reciprocal: 50 Nm gives 1000 / 50 = 20 tex.
            return new Tex(1000 / nm);
        }

        public static Tex FromGrainPerYard(double gpy)
        {
            // Example: 14.11 gives 14.11 / 14.11 * 1000 = 1000 tex, and GrainPerYard turns 1000
            // tex back into 14.11.
            return new Tex(gpy / 14.11 * 1000);
        }

        public static Tex FromDen(double den)
        {
            // Example: 90 Den gives 10 tex, and Den multiplies by 9 to return 90.
            return new Tex(den / 9);
        }

        public double Value { get; }

        public double Millitex => Value * 1000;
        public double Decitex => Value * 10;
        public double Centitex => Value * 100;
        public double Kilotex => Value / 1000;
        /// <summary>
        /// Private, so it is reachable only through ConvertTo(TexUnit.Nm). A Value of 0 gives
        /// infinity.
        /// </summary>
        private double Nm => 1000 / Value;
        /// <summary>
        /// Passes the double through decimal, which keeps at most 15 significant digits, then
        /// converts back to double. Convert.ToDecimal throws OverflowException for infinity or NaN,
        /// so a Value of 0 makes this throw.
        /// </summary>
        public double Ne => Convert.ToDouble(Convert.ToDecimal(1000 / (1.693 * Value)));
        /// <summary>
        /// Uses the same decimal round trip as Ne, so an infinite or NaN Value throws
        /// OverflowException.
        /// </summary>
        public double GrainPerYard => Convert.ToDouble(Convert.ToDecimal(Value / 1000 * 14.11));
        public double Den => Value * 9;

        private static TexUnit BaseUnit => TexUnit.Tex;

        public override string ToString()
        {
            return ToString(BaseUnit);
        }

        public string ToString(TexUnit texUnit)
        {
            return $"{ConvertTo(texUnit)} {texUnit}";
        }

        #region Equality

        public static bool operator ==(Tex tex1, Tex tex2)
        {
            // The operators still go through Object.Equals, which boxes both values before
            // reaching the typed Equals below.
            return Object.Equals(tex1, tex2);
        }
        public static bool operator !=(Tex tex1, Tex tex2)
        {
            return !(tex1 == tex2);
        }

        public override bool Equals(object? obj)
        {
            if (obj == null) return false;
            return obj is Tex other && Equals(other);
        }

        /// <summary>
        /// Public IEquatable&lt;Tex&gt; member, so generic equality comparers can call it without
        /// boxing. double.Equals treats two NaN values as equal.
        /// </summary>
        public bool Equals(Tex other)
        {

            return Value.Equals(other.Value);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }
        #endregion

        public static IEnumerable<TexUnit> Units { get; } = TexUnit.All.ToArray();
    }
}
