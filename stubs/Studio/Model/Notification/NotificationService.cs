// Stand-in for the Studio editor (host program, not in this repository): notification of changes of an
// element's child lists.
using System;
using System.Collections.Specialized;

namespace Jaldanex.Guide.Studio.Model.Notification
{
    public static class NotificationService
    {
        /// <summary>Moves the handler from the old source's list to the new source's list (either may be null).</summary>
        public static void Register<TSource>(TSource oldSource, TSource newSource, Func<TSource, object> list,
            NotifyCollectionChangedEventHandler handler) where TSource : class
        {
            if (oldSource != null && list(oldSource) is INotifyCollectionChanged oldList)
            {
                oldList.CollectionChanged -= handler;
            }

            if (newSource != null && list(newSource) is INotifyCollectionChanged newList)
            {
                newList.CollectionChanged += handler;
            }
        }
    }
}
