using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Prism.Commands;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Provides extension methods for Prism's <see cref="DelegateCommand"/>.
    /// </summary>
    public static class DelegateCommandExtensions
    {
        /// <summary>
        /// Raises the <see cref="DelegateCommand.CanExecuteChanged"/> event.
        /// </summary>
        public static void RaiseCanExecuteChanged(params ICommand[] commands)
        {
            RaiseCanExecuteChanged((IEnumerable<ICommand>) commands);
        }

        /// <summary>
        /// Raises the <see cref="DelegateCommand.CanExecuteChanged"/> event.
        /// </summary>
        /// <param name="commands">The commands, which should raise the can-execute-changed event.</param>
        /// <exception cref="System.ArgumentNullException">commands</exception>
        public static void RaiseCanExecuteChanged(this IEnumerable<ICommand> commands)
        {
            foreach (var command in commands.OfType<DelegateCommandBase>())
            {
                command.RaiseCanExecuteChanged();
            }
        }
    }
}
