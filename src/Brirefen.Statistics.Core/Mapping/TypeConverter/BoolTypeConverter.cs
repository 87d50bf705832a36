/*
 * AutoMapper type converter that unwraps a nullable bool into a bool, throwing ArgumentException
 * when the source is null instead of mapping it to false.
 */
using AutoMapper;
using System;
using Brirefen.Statistics.Domain;

namespace Brirefen.Statistics.Core.Mapping.TypeConverter
{
    public class BoolTypeConverter : ITypeConverter<bool?, bool>
    {
        public bool Convert(bool? source, bool destination, ResolutionContext context)
        {
            if (source != null)
            {
                return source.Value;
            }
            throw new ArgumentException("Bool must not be null.");
        }
    }
}
