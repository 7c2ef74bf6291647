/*
 * Adapts a notification for display. The data properties pass through to the wrapped notification,
 * and CloseCommand asks the notifier to hide it. Each action is wrapped so that running it also
 * invokes CloseCommand. Actions stays null when the notification has none.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Jaldanex.Guide.Ui.Controller;
using Jaldanex.Guide.Ui.Mvvm;
using Prism.Commands;

namespace Jaldanex.Guide.Ui.ViewModels
{
    public class ToastNotificationViewModel : ViewModel
    {
        private readonly IToastNotification _notification;
        private readonly IToastNotifier _notifier;

        public ToastNotificationPriority Priority => _notification.Priority;

        public string IconKey => _notification.IconKey;

        public object Header => _notification.Header;

        public object Content => _notification.Content;

        public IEnumerable<IActionViewModel> Actions { get; }

        public ICommand CloseCommand { get; }

        public ToastNotificationViewModel(IToastNotification notification, IToastNotifier notifier)
        {
            _notification = notification;
            _notifier = notifier;
            
            CloseCommand = new DelegateCommand(CloseNotification);

            if (notification.Actions != null)
            {
                // Select is lazy, so every enumeration of Actions builds new wrapper instances and
                // reads notification.Actions again.
                Actions = notification.Actions.Select(action => new ToastNotificationActionViewModel(action, CloseCommand));
            }
        }

        private void CloseNotification()
        {
            // The original notification is passed to the notifier, not this view model.
            _notifier.Hide(_notification);
        }
    }
}
