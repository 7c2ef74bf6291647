/*
 * Disposable action view model with content, a command and default and cancel roles; unlike
 * IDialogActionViewModel, IsDefault and IsCancel are get-only here.
 */
using Jaldanex.Guide.Ui.Mvvm;
using System;
using System.Windows.Input;

namespace Jaldanex.Guide.Ui.ViewModels
{
    public interface IActionViewModel : IViewModel, IDisposable
    {
        object Content { get; }

        ICommand Command { get; }

        bool IsDefault { get; }

        bool IsCancel { get; }
    }
}
