/*
 * Keeps a plain LayoutDocumentPane out of the docking manager's root panel. The handler follows
 * whichever layout is current: it is hooked to the layout's PropertyChanged after each
 * LayoutChanged and unhooked at LayoutChanging, so only the current layout carries it. Whenever
 * RootPanel is replaced, the first document pane found directly under the new root panel is
 * swapped for a LayoutPanel holding one empty LayoutAnchorablePane.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using log4net;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout;
using Xceed.Wpf.AvalonDock.Layout.Serialization;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Ui.Docking;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using System;
using System.Windows.Interactivity;

namespace Jaldanex.Guide.Monitor.Ui.Docking
{
    /// <summary>
    /// Workaround for an issue where if the DocumentPane is deleted from the layout, it can not be re-created.
    /// AvalonDock creates a new DocumentPane whenever DockAsDocument() is called. But DockAsDocument() only work
    /// if the RootPanel contains a DocumentPane.
    /// </summary>
    internal class DockingLayoutSuppressDocumentPaneBehavior : Behavior<DockingManager>
    {
        protected override void OnAttached()
        {
            // Need to apply the modification every time the layout is refreshed,
            // since that will include a new document pane
            AssociatedObject.LayoutChanged += RegisterDocumentPaneSuppressor;
            AssociatedObject.LayoutChanging += DeregisterDocumentPaneSuppressor;
        }

        private void RegisterDocumentPaneSuppressor(object sender, EventArgs e)
        {
            AssociatedObject.Layout.PropertyChanged += this.RemoveDocumentPaneFromRootPanel;
        }

        private void DeregisterDocumentPaneSuppressor(object sender, EventArgs e)
        {
            AssociatedObject.Layout.PropertyChanged -= this.RemoveDocumentPaneFromRootPanel;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.LayoutChanged -= RegisterDocumentPaneSuppressor;
            AssociatedObject.LayoutChanging -= DeregisterDocumentPaneSuppressor;
            DeregisterDocumentPaneSuppressor(AssociatedObject, EventArgs.Empty);
        }

        private void RemoveDocumentPaneFromRootPanel(object sender,
            PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only a replacement of RootPanel is handled; other property changes on the layout are
            // ignored.
            if (propertyChangedEventArgs.PropertyName != nameof(LayoutRoot.RootPanel))
            {
                return;
            }

            if (sender is LayoutRoot root)
            {
                // Only direct children are searched, and only the first document pane is replaced;
                // panes nested deeper stay as they are.
                LayoutDocumentPane documentPane = root.RootPanel.Children.OfType<LayoutDocumentPane>().FirstOrDefault();
                if (documentPane != null)
                {
                    // Replacements for the LayoutDocumentPane is an empty panel
                    root.RootPanel.ReplaceChild(documentPane, new LayoutPanel(new LayoutAnchorablePane()));
                }
            }
        }
    }
}
