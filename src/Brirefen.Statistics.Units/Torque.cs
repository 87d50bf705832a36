/*
 * Stores a torque as a double in Ncm and converts it to and from CNcm. From scales the input into
 * Ncm before the one-argument constructor stores it. ConvertTo scales it back out through
 * CentinewtonCentimeter. Equality, hashing and ToString use the Ncm value only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brirefen.Statistics.Units.Exceptions;

namespace Brirefen.Statistics.Units
{
    public readonly struct Torque
    {
        /// <summary>
        /// A null unit defaults to Ncm. From normalizes the value before the Ncm figure is stored.
        /// </summary>
        public Torque(double value, TorqueUnit? torqueUnit = null) : this(From(value, torqueUnit ?? TorqueUnit.Ncm).NewtonCentimeter)
        { }

        public Torque(double newtonCentimeter)
        {
            NewtonCentimeter = newtonCentimeter;
        }

        public static Torque From(double value, TorqueUnit sourceUnit)
        {
            if (sourceUnit == TorqueUnit.Ncm) return FromNcm(value);
            if (sourceUnit == TorqueUnit.CNcm) return FromCncm(value);
            else throw new UnitConversionException(BaseUnit.ToString(), sourceUnit.ToString());
        }

        public double ConvertTo(TorqueUnit targetUnit)
        {
            if (targetUnit == TorqueUnit.Ncm) return NewtonCentimeter;
            if (targetUnit == TorqueUnit.CNcm) return CentinewtonCentimeter;
            else throw new UnitConversionException(BaseUnit.ToString(), targetUnit.ToString());
        }

        public static Torque FromNcm(double value)
        {
            return new Torque(value);
        }

        private static Torque FromCncm(double value)
        {
            // Example: 250 CNcm becomes 2.5 Ncm, and CentinewtonCentimeter multiplies by 100 to
            // give 250 again.
            return new Torque(value / 100);
        }

        public double NewtonCentimeter { get; }
        public double CentinewtonCentimeter => NewtonCentimeter * 100;

        private static TorqueUnit BaseUnit => TorqueUnit.Ncm;

        public override string ToString()
        {
            return ToString(BaseUnit);
        }

        /// <summary>
        /// Private, so outside code only gets the Ncm text from the override above.
        /// </summary>
        private string ToString(TorqueUnit torqueUnit)
        {
            return $"{ConvertTo(torqueUnit)} {torqueUnit}";
        }

        #region Equality

        public static bool operator ==(Torque torque1, Torque torque2)
        {
            // Boxes both values and reaches double.Equals on NewtonCentimeter, so the match is
            // exact and NaN equals NaN.
            return Object.Equals(torque1, torque2);
        }
        public static bool operator !=(Torque torque1, Torque torque2)
        {
            return !(torque1 == torque2);
        }

        public override bool Equals(object? obj)
        {
            if (obj == null) return false;
            return obj is Torque other && Equals(other);
        }

        private bool Equals(Torque other)
        {

            return NewtonCentimeter.Equals(other.NewtonCentimeter);
        }

        public override int GetHashCode()
        {
            return NewtonCentimeter.GetHashCode();
        }
        #endregion

        public static IEnumerable<TorqueUnit> Units { get; } = TorqueUnit.All.ToArray();
    }
}
