// Stand-in for the Studio editor (host program, not in this repository): notification of changes of an
// element's child lists and of an element's properties. The plug-ins find NotificationService in
// Jaldanex.Guide.Studio.Utilities (Jaldanex.Guide.Studio.Animation imports no other namespace of it); some import Model.Notification too.
using System;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Jaldanex.Guide.Studio.Model.Notification
{
    internal static class NamespaceMarker
    {
    }
}

namespace Jaldanex.Guide.Studio.Utilities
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

        /// <summary>Moves the handler from the old source's property changes to the new source's (either may be null).</summary>
        public static void Register<TSource>(TSource oldSource, TSource newSource, PropertyChangedEventHandler handler) where TSource : class
        {
            if (oldSource is INotifyPropertyChanged oldNotifier)
            {
                oldNotifier.PropertyChanged -= handler;
            }

            if (newSource is INotifyPropertyChanged newNotifier)
            {
                newNotifier.PropertyChanged += handler;
            }
        }
    }
}
