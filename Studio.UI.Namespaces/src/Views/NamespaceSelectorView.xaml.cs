/*
 * Code-behind for a control whose markup holds a ToggleButton and a Popup placed against it that
 * contains a WPF TreeView.
 */
using System.Windows.Controls;

namespace Jaldanex.Guide.Studio.Namespaces.Views
{

    /// <summary>
    /// Interaction logic for NamespaceSelectorView.xaml
    /// </summary>
    public partial class NamespaceSelectorView : UserControl
    {
        /// <summary>
        /// Default view constructor
        /// </summary>
        public NamespaceSelectorView()
        {
            // Loads the markup and connects the ToggleButton, Popup and TreeView fields by their
            // names.
            this.InitializeComponent();
        }
    }
}
