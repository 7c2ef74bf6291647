/*
 * Code-behind for a control whose markup is a Grid holding a single GuideTreeView named TreeView;
 * it adds no behaviour beyond loading that markup.
 */
using System.Windows.Controls;

namespace Jaldanex.Guide.Studio.Namespaces.Views
{

    /// <summary>
    /// Interaction logic for NamespaceComponentView.xaml
    /// </summary>
    public partial class NamespaceComponentView : UserControl
    {
        /// <summary>
        /// Allow dependency injection
        /// </summary>
        public NamespaceComponentView()
        {
            // Loads the markup and connects the TreeView field, so nothing may touch TreeView
            // before this call.
            InitializeComponent();
        }
    }
}
