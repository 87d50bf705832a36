using System;
using System.Collections.Generic;
using System.Linq;

namespace Brirefen.Statistics.Mobile.Helpers
{
    /// <summary>
    /// Updater class which compares two collections and resets only items which are responsible for collection changed values.
    /// Done, to decrease console messages about updated collection instance with new values.
    /// </summary>
    public static class ObservableCollectionUpdater
    {
        /// <summary>
        /// Updates the existing collection and resets changed values. Returns bool if update has been happened.
        /// </summary>
        public static bool UpdateCollection<T>(System.Collections.ObjectModel.ObservableCollection<T> existingCollection, System.Collections.ObjectModel.ObservableCollection<T> newCollection, Func<T, object> keySelector, Func<T, T, bool> compareFunction, Action<T, T> copyMethod)
        {
            // Order is remove, update, then add, so insert indexes read from newCollection line up
            // with the trimmed list. Example: existing [A,B,C], new [A,D,C]; removing B gives
            // [A,C], inserting D at index 1 gives [A,D,C].
            var isUpdated = false;

            // get existing keys
            var newItemKeys = newCollection.Select(keySelector);
            // Both key sequences are lazy and rescan their collection on every Contains call, so
            // the three lookups below cost about n×m keySelector calls. Each is materialised with
            // ToList before any change, so all three reflect the collections before this update.
            var existingItemKeys = existingCollection.Select(keySelector);

            // find not existing items and remove them from existing collection
            var notExistingItems = existingCollection.Where(c => !newItemKeys.Contains(keySelector.Invoke(c))).ToList();

            // find new items and add them to existing collection
            var addItems = newCollection.Where(c => !existingItemKeys.Contains(keySelector.Invoke(c))).ToList();

            // find existing items and update them to existing data
            var existingItems = existingCollection.Where(c => newItemKeys.Contains(keySelector.Invoke(c))).ToList();

            // remove not existing items from existing collection
            if (notExistingItems.Any())
            {
                // Removal comes first so that later inserts land at their new-collection
                // positions.
                RemoveExistingItems(existingCollection, notExistingItems);

                isUpdated = true;
            }

            // update existing items in the existing collection
            if (existingItems.Any())
            {
                // if copy method is defined, copy values instead of replacing of items in collection
                if (copyMethod != null)
                {
                    // This copy path never sets isUpdated, so a call that only copies values into
                    // existing items returns false.
                    UpdateExistingItems(newCollection, keySelector, compareFunction, copyMethod, existingItems);
                }
                else
                {
                    // replace items (remove and add) because of non-existing copying methods
                    ReplaceExistingItems(existingCollection, newCollection, keySelector, compareFunction, existingItems);

                    // Set even when compareFunction reported every pair equal and nothing was
                    // replaced.
                    isUpdated = true;
                }
            }

            // add new items to existing collection
            if (addItems.Any())
            {
                AddNewItems(existingCollection, newCollection, addItems);

                isUpdated = true;
            }

            return isUpdated;
        }

        /// <summary>
        /// Removes the existing items.
        /// </summary>
        /// <param name="existingCollection">The existing collection.</param>
        /// <param name="existingItemsToRemove">The existing items to remove.</param>
        private static void RemoveExistingItems<T>(IList<T> existingCollection, IEnumerable<T> existingItemsToRemove)
        {
            foreach (var notExistingItem in existingItemsToRemove)
            {
                // Remove matches by T's Equals, not by key, and removes the first equal item it
                // finds.
                existingCollection.Remove(notExistingItem);
            }
        }

        /// <summary>
        /// Updates the existing items by copying new values to the existing ones.
        /// </summary>
        /// <param name="newCollection">The new collection.</param>
        /// <param name="keySelector">The key selector for new item recognition.</param>
        /// <param name="compareFunction">The optional compare function.</param>
        /// <param name="copyMethod">The copy method.</param>
        /// <param name="existingItemsToUpdate">The existing items to update.</param>
        private static void UpdateExistingItems<T>(IList<T> newCollection, Func<T, object> keySelector, Func<T, T, bool> compareFunction, Action<T, T> copyMethod, IEnumerable<T> existingItemsToUpdate)
        {
            // copy values
            foreach (var existingValueItemToUpdate in existingItemsToUpdate)
            {
                // get new value item
                var newValueItem = newCollection.Single(c => keySelector.Invoke(c).Equals(keySelector.Invoke(existingValueItemToUpdate)));

                // Single above throws if newCollection holds the key more than once or not at all.
                // A null compareFunction always copies; otherwise copying happens only when it
                // reports the pair as unequal.
                if (compareFunction == null || !compareFunction.Invoke(existingValueItemToUpdate, newValueItem))
                {
                    // Argument order is (source, target): values flow from the new item into the
                    // existing instance, which stays in the collection.
                    copyMethod.Invoke(newValueItem, existingValueItemToUpdate);
                }
            }
        }

        /// <summary>
        /// Replaces the existing items by removing the already existing and adding the new item to the same position.
        /// </summary>
        /// <param name="existingCollection">The existing collection.</param>
        /// <param name="newCollection">The new collection.</param>
        /// <param name="keySelector">The key selector for new item recognition.</param>
        /// <param name="compareFunction">The optional compare function.</param>
        /// <param name="existingItemsToUpdate">The existing items to update.</param>
        private static void ReplaceExistingItems<T>(System.Collections.ObjectModel.ObservableCollection<T> existingCollection, IList<T> newCollection, Func<T, object> keySelector, Func<T, T, bool> compareFunction, IEnumerable<T> existingItemsToUpdate)
        {
            // remove and add items
            foreach (var existingValueItemToUpdate in existingItemsToUpdate)
            {
                // The index is found by Equals on the existing instance; replacing keeps positions
                // unchanged, so later lookups in this loop are unaffected.
                var indexOfOldItem = existingCollection.IndexOf(existingValueItemToUpdate);

                // get new value item
                var newValueItem = newCollection.Single(c => keySelector.Invoke(c).Equals(keySelector.Invoke(existingValueItemToUpdate)));

                if (compareFunction == null || !compareFunction.Invoke(existingValueItemToUpdate, newValueItem))
                {
                    // RemoveAt followed by Insert at the same index raises two change
                    // notifications and keeps the old item's position.
                    existingCollection.RemoveAt(indexOfOldItem);
                    existingCollection.Insert(indexOfOldItem, newValueItem);
                }
            }
        }

        /// <summary>
        /// Adds the new items from new collection to the existing one.
        /// </summary>
        /// <param name="existingCollection">The existing collection.</param>
        /// <param name="newCollection">The new collection.</param>
        /// <param name="newItemsToAdd">The new items to add.</param>
        private static void AddNewItems<T>(IList<T> existingCollection, IList<T> newCollection, IEnumerable<T> newItemsToAdd)
        {
            foreach (var addItem in newItemsToAdd)
            {
                // Items are inserted in newCollection order, so each earlier item is already in
                // place when a later index is used.
                var indexOfItemToAddInNewCollection = newCollection.IndexOf(addItem);
                existingCollection.Insert(indexOfItemToAddInNewCollection, addItem);
            }
        }
    }
}
