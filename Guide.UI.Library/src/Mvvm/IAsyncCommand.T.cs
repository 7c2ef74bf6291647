/*
 * Async command with a typed parameter: Execute returns an awaitable Task and CanExecute checks
 * the same parameter type.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace Jaldanex.Guide.Ui.Mvvm
{
    public interface IAsyncCommand<T> : ICommand
    {
        Task Execute(T parameter);

        bool CanExecute(T parameter);
    }
}
