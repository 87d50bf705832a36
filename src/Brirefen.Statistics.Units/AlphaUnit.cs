/*
 * Defines the alpha units as three shared instances. The private constructor stops any other
 * instance from being made, and All yields them lazily in the order Am, Ae, Atex.
 */
using System.Collections.Generic;

namespace Brirefen.Statistics.Units
{
    public class AlphaUnit : Unit
    {
        public static IEnumerable<AlphaUnit> All
        {
            get
            {
                yield return Am;
                yield return Ae;
                yield return Atex;
            }
        }

        public static readonly AlphaUnit Am = new AlphaUnit(nameof(Am));
        public static readonly AlphaUnit Ae = new AlphaUnit(nameof(Ae));
        public static readonly AlphaUnit Atex = new AlphaUnit(nameof(Atex));

        private AlphaUnit(string name) : base(name)
        {
        }
    }
}
