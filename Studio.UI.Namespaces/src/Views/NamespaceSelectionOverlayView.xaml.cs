/*
 * Code-behind for a control laid out like NamespaceComponentView, a Grid holding one GuideTreeView
 * named TreeView, with no logic of its own.
 */
using System.Windows.Controls;

namespace Jaldanex.Guide.Studio.Namespaces.Views
{

    /// <summary>
    /// Interaction logic for NamespaceSelectionOverlayView.xaml
    /// </summary>
    public partial class NamespaceSelectionOverlayView : UserControl
    {
        /// <summary>
        /// Default view constructor
        /// </summary>
        public NamespaceSelectionOverlayView()
        {
            // TreeView stays unset until this call loads the markup.
            InitializeComponent();
        }
    }
}
