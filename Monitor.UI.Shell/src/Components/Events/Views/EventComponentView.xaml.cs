namespace Jaldanex.Guide.Monitor.Ui.Components.Events.Views
{
    /// <summary>
    /// The events panel: the chosen events with their parameters, fired one by one.
    /// </summary>
    public partial class EventComponentView
    {
        public EventComponentView()
        {
            InitializeComponent();
        }
    }
}
