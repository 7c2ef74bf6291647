/*
 * Code-behind whose constructor loads the markup-defined popup, text boxes and button presenter,
 * and takes the connection view model from the application's container.
 */
using System.Windows.Controls;
using Jaldanex.Guide.Monitor.Ui.Components.Connection.ViewModels;
using Jaldanex.Guide.PluginLoader;

namespace Jaldanex.Guide.Monitor.Ui.Components.Connection.Views
{
    /// <summary>
    /// Interaction logic for ConnectionView.xaml
    /// </summary>
    public partial class ConnectionView : UserControl
    {
        public ConnectionView()
        {
            // Named elements such as HostTextBox stay null until this generated call loads the
            // markup.
            InitializeComponent();
            // The shell's window has no view model for this bar of its own; the shared connection
            // view model comes from the application's container.
            DataContext = Container.Instance?.GetExportedValue<IConnectionViewModel>();
        }
    }
}
