/*
 * Exported through MEF as a global application command that ties MonitorCommands.Exit (Alt+F4) to
 * closing the main window. Execute relies on CanExecute having confirmed that a current
 * application and main window exist.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Jaldanex.Guide.Ui.Controls;

namespace Jaldanex.Guide.Monitor.UiLibrary.Ui.Commands
{
    [Export(typeof(IGlobalApplicationCommand))]
    internal class MonitorCloseCommand : IGlobalApplicationCommand
    {
        /// <inheritdoc/>
        public System.Windows.Input.ICommand Command => MonitorCommands.Exit;

        /// <inheritdoc/>
        public bool CanExecute() => Application.Current is not null && Application.Current.MainWindow is not null;

        /// <inheritdoc/>
        public void Execute() => Application.Current.MainWindow.Close();
    }
}
