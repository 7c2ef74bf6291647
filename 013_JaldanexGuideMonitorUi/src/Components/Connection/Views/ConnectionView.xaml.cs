/*
 * Code-behind whose constructor only loads the markup-defined popup, text boxes and button
 * presenter.
 */
using System.Windows.Controls;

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
        }
    }
}
