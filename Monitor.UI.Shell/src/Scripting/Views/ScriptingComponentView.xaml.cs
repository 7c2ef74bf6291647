/*
 * Code-behind for the scripting panel. The constructor loads the XAML layout, which places a combo
 * box above a script output editor.
 */
using System.Windows.Controls;

namespace Jaldanex.Guide.Monitor.Ui.Scripting.Views
{
    /// <summary>
    /// Interaction logic for scripting component view.
    /// </summary>
    public partial class ScriptingComponentView
    {
        public ScriptingComponentView()
        {
            InitializeComponent();
        }
    }
}
