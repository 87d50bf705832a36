namespace Brirefen.Statistics.Core.Contract.Domain
{
    /// <summary>A value given in a source unit and shown in a target unit.</summary>
    public class UnitValue
    {
        /// <summary>
        /// Stores both pairs as given. Nothing here converts SourceValue into Value or checks that
        /// they match.
        /// </summary>
        public UnitValue(string sourceUnit, double sourceValue, string unit, double value)
        {
            SourceUnit = sourceUnit;
            SourceValue = sourceValue;
            Unit = unit;
            Value = value;
        }

        public string SourceUnit { get; }

        public double SourceValue { get; }

        public string Unit { get; }

        public double Value { get; }
    }
}
