/*
 * Main-window view model that also exposes a toast notifier.
 */
using Jaldanex.Guide.Ui.Controller;

namespace Jaldanex.Guide.Ui.Mvvm
{
    public interface IMainWindowViewModel : IWindowViewModel
    {
        IToastNotifier ToastNotifier { get; }
    }
}
