/*
 * Wraps an action so that running it also closes its notification. Content, IsDefault and IsCancel
 * pass straight through to the wrapped action. Command runs the wrapped command, if there is one,
 * and then the close command. Disposal is forwarded to the wrapped action.
 */
using System.Windows.Input;
using Jaldanex.Guide.Ui.Mvvm;
using Prism.Commands;

namespace Jaldanex.Guide.Ui.ViewModels
{
    public class ToastNotificationActionViewModel : ViewModel, IActionViewModel
    {
        private readonly IActionViewModel _action;
        private readonly ICommand _closeCommand;

        public object Content => _action.Content;

        public ICommand Command { get; }

        public bool IsDefault => _action.IsDefault;

        public bool IsCancel => _action.IsCancel;

        public ToastNotificationActionViewModel(IActionViewModel action, ICommand closeCommand)
        {
            _action = action;
            _closeCommand = closeCommand;

            Command = new DelegateCommand<object>(Execute, CanExecute);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            _action.Dispose();
        }

        private bool CanExecute(object param)
        {
            // An action without a command stays enabled, so clicking it only closes the toast.
            return _action.Command?.CanExecute(param) ?? true;
        }

        private void Execute(object param)
        {
            _action.Command?.Execute(param);
            // The close runs after the action's command, so if that command throws, the toast
            // stays open.
            _closeCommand.Execute(null);
        }
    }
}
