/*
 * Provides two toast notifiers. One disposes each notification as soon as it is shown. The other
 * adds a view model per notification to a notification area and remembers it by notification.
 * Hiding a notification, or disposing this second notifier, removes the view model from the area
 * and disposes the notification.
 */
using System.Collections.Generic;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Ui.Controller
{
    public class DiscardingToastNotifier : IToastNotifier
    {
        #region IToastNotifier

        /// <inheritdoc />
        public void Show(IToastNotification notification)
        {
            // Nothing is displayed; the notification is disposed at once, so Hide has nothing to
            // undo.
            notification.Dispose();
        }

        /// <inheritdoc />
        public void Hide(IToastNotification notification)
        {
        }

        #endregion

        #region IDisposable

        /// <inheritdoc />
        public void Dispose()
        { }

        #endregion
    }

    public class MultipleToastNotifier : IToastNotifier
    {
        private readonly ToastNotificationArea _notificationArea;
        /// <summary>
        /// Maps each shown notification to its view model, so Hide can find what to remove from the
        /// area.
        /// </summary>
        private readonly IDictionary<IToastNotification, ToastNotificationViewModel> _visuals;

        /// <inheritdoc />
        public MultipleToastNotifier(ToastNotificationArea notificationArea)
        {
            Precondition.IsNotNull(notificationArea, nameof(notificationArea));

            _notificationArea = notificationArea;
            _visuals = new Dictionary<IToastNotification, ToastNotificationViewModel>();
        }

        #region IToastNotifier

        /// <inheritdoc />
        public void Show(IToastNotification notification)
        {
            var visual = new ToastNotificationViewModel(notification, this);
            _visuals[notification] = visual;
            _notificationArea.Add(visual);
        }

        /// <inheritdoc />
        public void Hide(IToastNotification notification)
        {
            HideCore(notification);
        }

        private void HideCore(IToastNotification notification)
        {
            // A notification that is unknown or already hidden returns here, so a second Hide for
            // it does nothing.
            if (!_visuals.TryGetValue(notification, out var visual))
            {
                return;
            }
            _notificationArea.Remove(visual);
            _visuals.Remove(notification);
            notification.Dispose();
        }

        #endregion

        #region IDisposable

        /// <inheritdoc />
        public void Dispose()
        {
            // Removes every view model still shown and disposes its notification. The map is
            // cleared after the loop because it cannot change while being enumerated.
            foreach (var visaul in _visuals)
            {
                _notificationArea.Remove(visaul.Value);
                visaul.Key.Dispose();
            }
            _visuals.Clear();
        }

        #endregion


    }
}
