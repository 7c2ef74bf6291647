using Jaldanex.Guide.Monitor.Ui.Docking;

using System.ComponentModel.Composition;

using UserControl = System.Windows.Controls.UserControl;

namespace Jaldanex.Guide.Monitor.Ui.DatapoolItems.Views
{
    /// <summary>
    /// Interaction logic for DatapoolComponentView.xaml
    /// </summary>
    public partial class DatapoolComponentView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DatapoolComponentView"/> class.
        /// </summary>
        public DatapoolComponentView()
        {
            InitializeComponent();
        }
    }    
}
