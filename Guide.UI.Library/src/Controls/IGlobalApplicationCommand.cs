/*
 * Exposes a WPF ICommand alongside parameterless Execute and CanExecute methods that can be called
 * directly.
 */
using System.Windows.Input;

namespace Jaldanex.Guide.Ui.Controls
{
    public interface IGlobalApplicationCommand
    {
        ICommand Command { get; }

        void Execute();

        bool CanExecute();
    }
}
