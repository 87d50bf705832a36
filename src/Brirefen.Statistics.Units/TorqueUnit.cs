/*
 * Declares the two torque units as shared instances behind a private constructor. All yields Ncm
 * then CNcm, which is the order Torque.Units copies.
 */
using System.Collections.Generic;

namespace Brirefen.Statistics.Units
{
    public class TorqueUnit : Unit
    {
        public static IEnumerable<TorqueUnit> All
        {
            get
            {
                yield return Ncm;
                yield return CNcm;
            }
        }

        public static readonly TorqueUnit Ncm = new TorqueUnit(nameof(Ncm));
        public static readonly TorqueUnit CNcm = new TorqueUnit(nameof(CNcm));

        private TorqueUnit(string name) : base(name)
        {
        }
    }
}
