/*
 * Brings an existing list in place into line with a new one. Items missing from the new list are
 * disposed, if disposable, and removed. Then items new to it are appended at the end, so the
 * existing order is kept rather than rebuilt. Membership uses Contains, so it follows the items'
 * equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    public static class ListUpdater
    {
        private static void AddNotContainedItemsToInternal<T>(IList<T> internalList, IList<T> updatedList)
        {
            foreach (var item in updatedList)
            {
                // A value repeated in the updated list is added only once, because the second copy
                // is already contained.
                if (!internalList.Contains(item))
                {
                    internalList.Add(item);
                }
            }
        }

        private static void RemoveNotContainingItems<T>(IList<T> internalList, IList<T> updatedList)
        {
            // ToList takes a snapshot so that the internal list can be changed after the query is
            // done.
            var itemsToRemove = internalList.Where(item => !updatedList.Contains(item)).ToList();
            foreach (var item in itemsToRemove.OfType<IDisposable>())
            {
                item.Dispose();
            }
            internalList.RemoveRange(itemsToRemove);
        }

        public static void Update<T>(IList<T> internalList, IList<T> updatedList)
        {
            // Removing first means the appended items are not checked against the updated list
            // again.
            RemoveNotContainingItems(internalList, updatedList);
            AddNotContainedItemsToInternal(internalList, updatedList);
        }
    }
}
