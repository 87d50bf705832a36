using System;

namespace Brirefen.Statistics.Core.Contract.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>The value of <typeparamref name="TTo"/> of the same name; a name <typeparamref name="TTo"/> lacks gives its default (Undefined).</summary>
        public static TTo CastEnum<TFrom, TTo>(this TFrom value)
            where TFrom : struct, Enum
            where TTo : struct, Enum
        {
            // Enum.TryParse without ignoreCase is case-sensitive, so the names must match in case
            // as well as in spelling.
            return Enum.TryParse(value.ToString(), out TTo result) ? result : default;
        }
    }
}
