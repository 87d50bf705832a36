using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Brirefen.Statistics.Mobile.Extensions
{
    /// <summary>
    /// Extension methods for enumerables which are performing various conversions.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Converts the specified `<paramref name="collection" />` to ObservableCollection.
        /// </summary>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> collection)
        {
            // ReSharper disable once ArrangeObjectCreationWhenTypeEvident
            return new ObservableCollection<T>(collection);
        }

        /// <summary>
        /// Converts the specified <paramref name="enumerable"/> to a non-generic list.
        /// </summary>
        /// <param name="enumerable">The enumerable.</param>
        public static IList ToIList(this IEnumerable enumerable)
        {
            // A null input yields null rather than an empty list, so callers must check the result
            // before use.
            if (enumerable == null)
            {
                return null;
            }

            // Items are copied into a new collection in enumeration order, so later changes to the
            // source do not show in the returned list.
            Collection<object> collection = new Collection<object>();

            foreach (object obj in enumerable)
            {
                collection.Add(obj);
            }

            return collection;
        }
        
        /// <summary>
        /// Gets the count from non-generic IEnumerable list.
        /// </summary>
        public static int GetCount(this IEnumerable enumerable)
        {
            // Walks the whole sequence on every call, so the cost is linear and a one-shot
            // enumerable is used up; a null input throws.
            var enumerator = enumerable.GetEnumerator();

            var count = 0;

            while (enumerator.MoveNext())
            {
                count++;
            }

            return count;
        }

        /// <summary>
        /// Gets the item by index from non-generic IEnumerable list.
        /// </summary>
        public static object GetItem(this IEnumerable enumerable, int index)
        {
            // Linear scan from the start on every call, so looping over indexes with this is
            // quadratic.
            var enumerator = enumerable.GetEnumerator();

            var i = 0;

            while (enumerator.MoveNext())
            {
                if (i == index)
                {
                    return enumerator.Current;
                }

                i++;
            }

            // A negative index or one past the end returns null, the same as a null item at that
            // position; for example, index 2 of a two-item list gives null.
            return null;
        }
    }
}
