/*
 * Lists the length units as fixed shared instances and resolves a unit from its FullName text. All
 * yields them in a set order, which Length.Units copies and which FromFullname scans.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brirefen.Statistics.Units
{
    public class LengthUnit : Unit
    {
        public static IEnumerable<LengthUnit> All
        {
            get
            {
                yield return Meter;
                yield return Kilometer;
                yield return Centimeter;
                yield return Millimeter;
                yield return Inch;
                yield return Foot;
                yield return Yard;
                yield return ClassersStaple;
            }
        }

        /// <summary>
        /// Matches FullName exactly and case-sensitively. Null throws ArgumentNullException and no
        /// match throws NotSupportedException. SingleOrDefault would throw
        /// InvalidOperationException if two units shared a FullName.
        /// </summary>
        public static LengthUnit FromFullname(string fullname)
        {
            if (fullname == null) throw new ArgumentNullException(nameof(fullname));

            var unit = All.SingleOrDefault(u => String.Equals(u.FullName, fullname, StringComparison.Ordinal));
            if (unit == null) throw new NotSupportedException($"Could not resolve unit for fullname '{fullname}'");

            return unit;
        }

        public static readonly LengthUnit Meter = new LengthUnit("M");
        public static readonly LengthUnit Kilometer = new LengthUnit("Km");
        public static readonly LengthUnit Centimeter = new LengthUnit("Cm");
        public static readonly LengthUnit Millimeter = new LengthUnit("Mm");
        public static readonly LengthUnit Inch = new LengthUnit(nameof(Inch));
        public static readonly LengthUnit Foot = new LengthUnit(nameof(Foot));
        public static readonly LengthUnit Yard = new LengthUnit(nameof(Yard));
        public static readonly LengthUnit ClassersStaple = new LengthUnit(nameof(ClassersStaple));

        /// <summary>
        /// Private, so the eight fields above are the only LengthUnit instances.
        /// </summary>
        private LengthUnit(string name) : base(name)
        {
        }
    }
}
