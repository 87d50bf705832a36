/*
 * Provides general sequence helpers. They run actions eagerly, filter by object identity, pick
 * extremes with a fallback for empty lists, and chain a callback after tasks produced by
 * factories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            foreach (var element in enumerable)
            {
                action(element);
            }
        }

        public static IEnumerable<T> Except<T>(this IEnumerable<T> list, T item) where T : class
        {
            // Drops every element that is the same reference as item, so an equal but distinct
            // object stays in; evaluation is deferred until the result is enumerated.
            return list.Where(element => !ReferenceEquals(element, item));
        }

        public static TResult MinOrDefault<T, TResult>(this IList<T> list, Func<T, TResult> selector, TResult defaultValue)
        {
            // Without this check, Min on an empty list of a non-nullable type throws
            // InvalidOperationException; an empty list with defaultValue 0 returns 0 instead.
            if (!list.Any())
            {
                return defaultValue;
            }

            return list.Min(selector);
        }

        public static TResult MaxOrDefault<T, TResult>(this IList<T> list, Func<T, TResult> selector, TResult defaultValue)
        {
            if (!list.Any())
            {
                return defaultValue;
            }

            return list.Max(selector);
        }

        public static IEnumerable<Func<Task>> WhenTaskDone(this IEnumerable<Func<Task>> list, Action action)
        {
            // Select is lazy, so each enumeration creates fresh wrappers; action runs only after
            // the awaited task succeeds and is skipped if it throws.
            return list.Select(taskFactory => new Func<Task>(async () =>
            {
                await taskFactory().ConfigureAwait(false);
                action();
            }));
        }

        public static IEnumerable<Func<Task<T>>> WhenTaskDone<T>(this IEnumerable<Func<Task<T>>> list, Action action)
        {
            return list.Select(taskFactory => new Func<Task<T>>(async () =>
            {
                var result = await taskFactory().ConfigureAwait(false);
                action();
                return result;
            }));
        }
    }
}
