/*
 * Declares a fixed set of nine unit tags as shared instances, with no conversion logic of their
 * own. The private constructor means only these fields exist. All yields them lazily in
 * declaration order, so callers can enumerate the tags without building their own list.
 */
using System.Collections.Generic;

namespace Brirefen.Statistics.Units
{
    public class StatisticsUnit : Unit
    {
        /// <summary>
        /// Each enumeration starts a fresh iterator, so the sequence is not cached. Any array taken
        /// from it keeps the order below.
        /// </summary>
        public static IEnumerable<StatisticsUnit> All
        {
            get
            {
                yield return Percent;
                yield return PerGram;
                yield return PerKm;
                yield return Per100Km;
                yield return Per100M;
                yield return None;
                yield return Cn;
                yield return Mic;
                yield return GPerCm3;
            }
        }

        public static readonly StatisticsUnit Percent = new StatisticsUnit(nameof(Percent));
        public static readonly StatisticsUnit PerGram = new StatisticsUnit(nameof(PerGram));
        public static readonly StatisticsUnit PerKm = new StatisticsUnit(nameof(PerKm));
        public static readonly StatisticsUnit Per100Km = new StatisticsUnit(nameof(Per100Km));
        public static readonly StatisticsUnit Per100M = new StatisticsUnit(nameof(Per100M));
        public static readonly StatisticsUnit None = new StatisticsUnit(nameof(None));
        public static readonly StatisticsUnit Cn = new StatisticsUnit(nameof(Cn));
        public static readonly StatisticsUnit Mic = new StatisticsUnit(nameof(Mic));
        public static readonly StatisticsUnit GPerCm3 = new StatisticsUnit(nameof(GPerCm3));

        /// <summary>
        /// Private, so new tags can only be added as further fields here, and they must also be
        /// yielded by All to be listed.
        /// </summary>
        private StatisticsUnit(string name) : base(name)
        {
        }
    }
}
