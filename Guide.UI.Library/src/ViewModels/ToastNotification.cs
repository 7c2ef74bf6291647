/*
 * Holds notification data with a priority, icon key, header, content and actions, and defaults to
 * Info priority. Disposing it releases Header and Content when they are disposable; Actions are
 * not disposed here.
 */
using System;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Ui.ViewModels
{
    public class ToastNotification : ViewModel, IToastNotification
    {
        public ToastNotificationPriority Priority { get; set; }

        public string IconKey { get; set; }

        public object Header { get; set; }

        public object Content { get; set; }

        public System.Collections.Generic.IEnumerable<IActionViewModel> Actions { get; set; }

        public ToastNotification()
        {
            Priority = ToastNotificationPriority.Info;
        }

        /// <inheritdoc />
        public virtual void Dispose()
        {
            TryDispose(Header);
            TryDispose(Content);
        }

        /// <summary>
        /// Objects that do not implement IDisposable, including null, are skipped.
        /// </summary>
        static void TryDispose(object o)
        {
            if (o is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
    }
}
