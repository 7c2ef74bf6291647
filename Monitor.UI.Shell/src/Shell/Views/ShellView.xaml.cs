using System.ComponentModel;
using Jaldanex.Guide.Monitor.Ui.Shell.ViewModels;

namespace Jaldanex.Guide.Monitor.Ui.Shell.Views
{
    /// <summary>
    /// The Monitor's main window. Closing it saves the docking layout and the panels' state of the
    /// loaded model.
    /// </summary>
    public partial class ShellView
    {
        public ShellView()
        {
            InitializeComponent();
            Closing += OnClosing;
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            (DataContext as IShellViewModel)?.SavePersistency();
        }
    }
}
