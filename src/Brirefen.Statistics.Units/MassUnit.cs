/*
 * Holds the two mass units as shared instances and looks one up by FullName. All yields Gram then
 * Kilogram, and FromFullname scans that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brirefen.Statistics.Units
{
    public class MassUnit : Unit
    {
        public static IEnumerable<MassUnit> All
        {
            get
            {
                yield return Gram;
                yield return Kilogram;
            }
        }

        /// <summary>
        /// Exact ordinal match. Null throws ArgumentNullException and an unknown name throws
        /// NotSupportedException.
        /// </summary>
        public static MassUnit FromFullname(string fullname)
        {
            if (fullname == null) throw new ArgumentNullException(nameof(fullname));

            var unit = All.SingleOrDefault(u => String.Equals(u.FullName, fullname, StringComparison.Ordinal));
            if (unit == null) throw new NotSupportedException($"Could not resolve unit for fullname '{fullname}'");

            return unit;
        }

        public static readonly MassUnit Gram = new MassUnit("G");
        public static readonly MassUnit Kilogram = new MassUnit("Kg");

        private MassUnit(string name) : base(name)
        {
        }
    }
}
