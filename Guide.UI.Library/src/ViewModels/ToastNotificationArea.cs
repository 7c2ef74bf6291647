/*
 * Holds the toast view models shown in the notification area. Every collection change, including
 * Clear, raises a change notification for HasNotifications, so bindings can show or hide the area.
 * Add sets the notification's Parent to this area before inserting it. Remove and Clear neither
 * reset Parent nor dispose anything.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Ui.ViewModels
{
    public class ToastNotificationArea : ViewModel
    {
        private readonly ObservableCollection<ToastNotificationViewModel> _notifications;

        /// <summary>
        /// Callers get a read-only view, so adding goes through Add, which sets Parent.
        /// </summary>
        public IReadOnlyList<ToastNotificationViewModel> Notifications => _notifications;

        public bool HasNotifications => _notifications.Any();

        public ToastNotificationArea()
        {
            _notifications = new ObservableCollection<ToastNotificationViewModel>();
            // This subscription lives as long as the area, because the collection is owned and
            // never replaced.
            _notifications.CollectionChanged += OnNotificationsChanged;
        }

        private void OnNotificationsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(() => HasNotifications);
        }

        public void Clear() => _notifications.Clear();

        public void Add(ToastNotificationViewModel notification)
        {
            Precondition.IsNotNull(notification, nameof(notification));

            // Parent is assigned before insertion, so handlers reacting to the collection change
            // already see it set.
            notification.Parent = this;
            _notifications.Add(notification);
        }

        public void Remove(ToastNotificationViewModel notification) => _notifications.Remove(notification); 
    }
}
