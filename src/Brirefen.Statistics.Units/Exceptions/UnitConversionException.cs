/*
 * Defines an exception whose message names the two unit strings a failed conversion was between,
 * and keeps both strings on the instance.
 */
using System;

namespace Brirefen.Statistics.Units.Exceptions
{
    public class UnitConversionException : Exception
    {
        public UnitConversionException(string unitFrom, string unitTo)
            : base($"Failed to convert from {unitFrom} to {unitTo}")
        {
            UnitFrom = unitFrom;
            UnitTo = unitTo;
        }

        private string UnitFrom { get; }
        private string UnitTo { get; }
    }
}
