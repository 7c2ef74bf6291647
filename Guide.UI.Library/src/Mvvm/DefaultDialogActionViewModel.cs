/*
 * Wraps an assigned command so that it can close its dialog after running, with a dialog result
 * that follows the IsDefault and IsCancel flags.
 */
using System;
using System.Windows.Input;
using JetBrains.Annotations;
using Prism.Commands;

namespace Jaldanex.Guide.Ui.Mvvm
{
    public class DefaultDialogActionViewModel : IDialogActionViewModel
    {
        [NotNull] private readonly IWindowManager _windowManager;

        [CanBeNull] private ICommand _command;

        public ICommand Command
        {
            get
            {
                return _command;
            }
            [param: NotNull]
            set
            {
                // The getter returns this wrapper rather than the assigned command, and CanExecute
                // is passed through to the assigned one.
                _command = new DelegateCommand<object>(x =>
                {
                    value.Execute(x);
                    // A CloseOnExecute that returns false keeps the dialog open after the command
                    // runs.
                    if (CloseOnExecute != null && CloseOnExecute())
                    {
                        bool? dialogResult = null;
                        if (IsDefault)
                        {
                            dialogResult = true;
                        }

                        // IsCancel is checked last, so with both flags set the result is false;
                        // with neither set it is null.
                        if (IsCancel)
                        {
                            dialogResult = false;
                        }

                        // DialogViewModel must be assigned before the command runs whenever it
                        // closes the dialog.
                        DialogViewModel.CloseDialog(dialogResult, _windowManager);
                    }
                }, value.CanExecute);
            }
        }

        [CanBeNull] public IDialogViewModel DialogViewModel { get; set; }

        [CanBeNull] public object Content { get; set; }

        public bool IsDefault { get; set; }

        public bool IsCancel { get; set; }

        public DefaultDialogActionViewModel([NotNull] IWindowManager windowManager)
        {
            IsDefault = false;
            IsCancel = false;
            CloseOnExecute = () => true;
            _windowManager = windowManager;
        }

        [NotNull] public Func<bool> CloseOnExecute { get; set; }
    }
}
