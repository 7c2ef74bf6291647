/*
 * Describes one dialog action: the content shown, the command it runs, whether it is the default
 * or cancel action, and the dialog view model it is linked to.
 */
using System.Windows.Input;

namespace Jaldanex.Guide.Ui.Mvvm
{
    public interface IDialogActionViewModel
    {
        object Content { get; }

        ICommand Command { get; }

        bool IsDefault { get; set; }

        bool IsCancel { get; set; }

        IDialogViewModel DialogViewModel { get; set; }
    }
}
