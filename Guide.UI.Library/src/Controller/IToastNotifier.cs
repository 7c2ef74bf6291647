using System;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Ui.Controller
{
    /// <summary>
    /// Shows toast notifications and hides them again; disposing the notifier drops every
    /// notification still shown.
    /// </summary>
    public interface IToastNotifier : IDisposable
    {
        void Show(IToastNotification notification);

        void Hide(IToastNotification notification);
    }
}
