/*
 * A list of strings that is either built empty or filled in order from a sequence; a null sequence
 * makes AddRange throw ArgumentNullException.
 */
using System.Collections.Generic;

namespace Brirefen.Statistics.DataAccess.Contract.Domain
{
    public class UnitCollection : List<string>
    {
        public UnitCollection() {}

        public UnitCollection(IEnumerable<string> units)
        {
            AddRange(units);
        }
    }
}
