/*
 * Code-behind for a control whose markup docks a pop-up button above a data grid.
 */
using System.Windows.Controls;

namespace Jaldanex.Guide.Studio.Datapool.Views
{
    /// <summary>
    /// Interaction logic for DatapoolComponentView.xaml
    /// </summary>
    public partial class DatapoolComponentView : UserControl
    {
        /// <summary>
        /// The constructor
        /// </summary>
        public DatapoolComponentView()
        {
            // Loads the markup and assigns the named button and grid fields.
            InitializeComponent();
        }
    }
}
