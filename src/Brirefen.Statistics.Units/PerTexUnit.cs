/*
 * Declares the three per-tex units as shared instances behind a private constructor. All yields
 * CnPerTex first, not the GramPerTex base unit, and PerTex.Units keeps that order.
 */
using System.Collections.Generic;

namespace Brirefen.Statistics.Units
{
    public class PerTexUnit : Unit
    {
        public static IEnumerable<PerTexUnit> All
        {
            get
            {
                yield return CnPerTex;
                yield return GramPerTex;
                yield return Rkm;
            }
        }

        public static readonly PerTexUnit CnPerTex = new PerTexUnit(nameof(CnPerTex));
        public static readonly PerTexUnit GramPerTex = new PerTexUnit(nameof(GramPerTex));
        public static readonly PerTexUnit Rkm = new PerTexUnit(nameof(Rkm));

        private PerTexUnit(string name) : base(name)
        {
        }
    }
}
