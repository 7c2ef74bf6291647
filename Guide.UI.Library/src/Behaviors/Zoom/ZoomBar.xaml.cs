/*
 * Code-behind for the zoom bar user control; it loads its markup.
 */
using System.Windows.Controls;

namespace Jaldanex.Guide.Ui.Behaviors.Zoom
{
    public partial class ZoomBar : UserControl
    {
        public ZoomBar()
        {
            InitializeComponent();
        }
    }
}
