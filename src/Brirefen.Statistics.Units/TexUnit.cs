/*
 * Lists the nine tex units as shared instances and resolves one from its FullName. The order of
 * All is the order Tex.Units copies and the order FromFullname searches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brirefen.Statistics.Units
{
    public class TexUnit : Unit
    {
        public static IEnumerable<TexUnit> All
        {
            get
            {
                yield return Tex;
                yield return Dtex;
                yield return Ctex;
                yield return Mtex;
                yield return Ktex;
                yield return Ne;
                yield return Nm;
                yield return GrainPerYard;
                yield return Den;
            }
        }

        /// <summary>
        /// Compares FullName ordinally, so case and exact characters matter. Null input throws
        /// ArgumentNullException and an unknown name throws NotSupportedException. Two units
        /// sharing a FullName would make SingleOrDefault throw InvalidOperationException.
        /// </summary>
        public static TexUnit FromFullname(string fullname)
        {
            if (fullname == null) throw new ArgumentNullException(nameof(fullname));

            var unit = All.SingleOrDefault(u => String.Equals(u.FullName, fullname, StringComparison.Ordinal));
            if (unit == null) throw new NotSupportedException($"Could not resolve unit for fullname '{fullname}'");

            return unit;
        }

        public static readonly TexUnit Tex = new TexUnit(nameof(Tex));
        public static readonly TexUnit Dtex = new TexUnit(nameof(Dtex));
        public static readonly TexUnit Ctex = new TexUnit(nameof(Ctex));
        public static readonly TexUnit Mtex = new TexUnit(nameof(Mtex));
        public static readonly TexUnit Ktex = new TexUnit(nameof(Ktex));
        public static readonly TexUnit Ne = new TexUnit(nameof(Ne));
        public static readonly TexUnit Nm = new TexUnit(nameof(Nm));
        public static readonly TexUnit GrainPerYard = new TexUnit(nameof(GrainPerYard));
        public static readonly TexUnit Den = new TexUnit(nameof(Den));

        /// <summary>
        /// Private, so no TexUnit exists beyond the nine fields above.
        /// </summary>
        private TexUnit(string name) : base(name)
        {
        }
    }
}
