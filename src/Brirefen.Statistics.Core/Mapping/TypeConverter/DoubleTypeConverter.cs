/*
 * AutoMapper type converter that unwraps a nullable double into a double, throwing
 * ArgumentException when the source is null instead of mapping it to zero.
 */
using AutoMapper;
using System;
using Brirefen.Statistics.Domain;

namespace Brirefen.Statistics.Core.Mapping.TypeConverter
{
    public class DoubleTypeConverter : ITypeConverter<double?, double>
    {
        public double Convert(double? source, double destination, ResolutionContext context)
        {
            if (source != null)
            {
                return source.Value;
            }
            throw new ArgumentException("Double must not be null.");
        }
    }
}
