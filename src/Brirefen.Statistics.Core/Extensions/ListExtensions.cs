/*
 * Appends elements to any IList one at a time through Add, in enumeration order, because IList
 * itself has no AddRange.
 */
using System.Collections.Generic;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class ListExtensions
    {
        public static void AddRange<T>(this IList<T> list, IEnumerable<T> elements)
        {
            foreach (var element in elements)
            {
                list.Add(element);
            }
        }
    }
}
