using System.Collections.Specialized;
using System.Windows;
using Jaldanex.Guide.Monitor.Ui.Components.Logger.ViewModels;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.Views
{
    /// <summary>
    /// The logger panel; while auto-scrolling is on, the newest entry is kept in view.
    /// </summary>
    public partial class LoggerComponentView
    {
        public LoggerComponentView()
        {
            InitializeComponent();
            ((INotifyCollectionChanged)LogGrid.Items).CollectionChanged += OnEntriesChanged;
        }

        private void OnEntriesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if ((DataContext as LoggerComponentViewModel)?.IsAutoScrollEnabled == true && LogGrid.Items.Count > 0)
            {
                LogGrid.ScrollIntoView(LogGrid.Items[LogGrid.Items.Count - 1]);
            }
        }
    }
}
