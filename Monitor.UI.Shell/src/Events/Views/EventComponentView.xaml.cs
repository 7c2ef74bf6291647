/*
 * Code-behind for the event component user control. It only loads the content defined in XAML and
 * adds no logic of its own.
 */
using System.Windows.Controls;
using Jaldanex.Guide.Monitor.Ui.Events.ViewModels;

namespace Jaldanex.Guide.Monitor.Ui.Events.Views
{
    /// <summary>
    /// Interaction logic for EventComponentView
    /// </summary>
    public partial class EventComponentView : UserControl
    { 
        public EventComponentView()
        {
            InitializeComponent();
        }
    }
}
