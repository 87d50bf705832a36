/*
 * Declares the three twist-rate units as shared instances. The private constructor stops others
 * from being made. All yields TperM, TperInch and TperYard in that order, which
 * TwistPerLength.Units copies.
 */
using System.Collections.Generic;

namespace Brirefen.Statistics.Units
{
    public class TwistPerLengthUnit : Unit
    {
        public static IEnumerable<TwistPerLengthUnit> All
        {
            get
            {
                yield return TperM;
                yield return TperInch;
                yield return TperYard;
            }
        }

        public static readonly TwistPerLengthUnit TperM = new TwistPerLengthUnit(nameof(TperM));
        public static readonly TwistPerLengthUnit TperInch = new TwistPerLengthUnit(nameof(TperInch));
        public static readonly TwistPerLengthUnit TperYard = new TwistPerLengthUnit(nameof(TperYard));

        private TwistPerLengthUnit(string name) : base(name)
        {
        }
    }
}
