/*
 * Code-behind of a WPF user control whose markup holds a single button, AddButton.
 */
#region using directives

using System.Windows;

#endregion

namespace Jaldanex.Guide.Monitor.Ui.Components.Datapool.Views
{
    public partial class DatapoolComponentView
    {
        public DatapoolComponentView()
        {
            // Builds the control from its markup, so AddButton stays null before this call.
            InitializeComponent();
        }
    }
}
