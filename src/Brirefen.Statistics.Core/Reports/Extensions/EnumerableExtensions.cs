/*
 * Walks two sequences in step and lazily yields the selector's result for each pair of items at
 * the same position.
 */
using System;
using System.Collections.Generic;

namespace Brirefen.Statistics.Core.Reports.Extensions
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<TResult> MultiSelect<TSource1, TSource2, TResult>(this IEnumerable<TSource1> source1, IEnumerable<TSource2> source2, Func<TSource1, TSource2, TResult> selector)
        {
            using (var source1Enumerator = source1.GetEnumerator())
            using (var source2Enumerator = source2.GetEnumerator())
            {
                // Stops when either sequence runs out, so the result is as long as the shorter
                // one. Because of the short-circuit, the second sequence is not advanced once the
                // first ends.
                while (source1Enumerator.MoveNext() && source2Enumerator.MoveNext())
                {
                    var source1Item = source1Enumerator.Current;
                    var source2Item = source2Enumerator.Current;
                    yield return selector.Invoke(source1Item, source2Item);
                }
            }
        }
    }
}
