/*
 * Toast notification view model with a priority, icon key, header, content and a list of actions,
 * and it is disposable.
 */
using Jaldanex.Guide.Ui.Mvvm;
using System;
using System.Collections.Generic;

namespace Jaldanex.Guide.Ui.ViewModels
{
    public interface IToastNotification : IViewModel, IDisposable
    {
        ToastNotificationPriority Priority { get; }

        /// <summary>
        /// A resource key string rather than an icon object, so the icon is looked up by name.
        /// </summary>
        string IconKey { get; }

        object Header { get; }

        object Content { get; }

        IEnumerable<IActionViewModel> Actions { get; }
    }
}
