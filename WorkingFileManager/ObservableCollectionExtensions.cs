/*
 * Adds a RemoveAll extension that removes every item matching a condition from an observable
 * collection and returns that same collection for chaining.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace WorkingFileManager
{
    static class ObservableCollectionExtensions
    {
        public static ObservableCollection<T> RemoveAll<T>(this ObservableCollection<T> coll, Func<T, bool> condition)
        {
            // Matches are copied to a list first, because removing items while enumerating the
            // collection would throw.
            var itemsToBeRemoved = coll.Where(condition).ToList();

            foreach (var itemToBeRemoved in itemsToBeRemoved)
            {
                coll.Remove(itemToBeRemoved);
            }

            return coll;
        }
    }
}
