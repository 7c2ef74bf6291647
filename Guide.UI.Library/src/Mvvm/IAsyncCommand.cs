/*
 * Parameterless async command on top of ICommand; Execute returns a Task the caller can await.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace Jaldanex.Guide.Ui.Mvvm
{
    public interface IAsyncCommand : ICommand
    {
        Task Execute();

        bool CanExecute();
    }
}
