/*
 * Exported through MEF as a global application command, it ties the shared Exit routed command to
 * closing the application's main window.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using Jaldanex.Guide.Ui.Controls;

namespace Jaldanex.Guide.Monitor.Ui.Commands
{
    [Export(typeof(IGlobalApplicationCommand))]
    public class MonitorCloseCommand : IGlobalApplicationCommand
    {
        public ICommand Command
        {
            get { return MonitorCommands.Exit; }
        }

        public bool CanExecute()
        {
            return Application.Current != null && Application.Current.MainWindow != null;
        }

        /// <summary>
        /// Relies on CanExecute having confirmed that a current application and a main window
        /// exist.
        /// </summary>
        public void Execute()
        {
            Application.Current.MainWindow.Close();
        }
    }
}
