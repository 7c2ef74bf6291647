namespace Jaldanex.Guide.Monitor.Ui.Components.Namespace.Views
{
    /// <summary>
    /// The content of the namespace select dialog.
    /// </summary>
    public partial class NamespaceItemSelectView
    {
        public NamespaceItemSelectView()
        {
            InitializeComponent();
        }
    }
}
