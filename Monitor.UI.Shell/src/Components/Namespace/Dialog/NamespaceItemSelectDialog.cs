/*
 * Builds the dialog view model through the view model factory, passing the window manager along so
 * the dialog can close itself. It then waits in the window manager's ShowDialog until the dialog
 * ends.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Monitor.Ui.Components.Namespace.Dialog
{
    /// <summary>
    /// Shows the select dialog modally at the anchor, over the main window, and returns the items
    /// the user checked; nothing when cancelled.
    /// </summary>
    [Export(typeof(INamespaceItemSelectDialog))]
    internal class NamespaceItemSelectDialog : INamespaceItemSelectDialog
    {
        private readonly IWindowManager _windowManager;
        private readonly INamespaceItemSelectViewModelFactory _viewModelFactory;

        [ImportingConstructor]
        public NamespaceItemSelectDialog(IWindowManager windowManager, INamespaceItemSelectViewModelFactory viewModelFactory)
        {
            _windowManager = windowManager;
            _viewModelFactory = viewModelFactory;
        }

        public IEnumerable<NamespaceItem> Show(string infoText, IEnumerable<NamespaceItem> items, object anchor)
        {
            var viewModel = _viewModelFactory.Create(infoText, items, _windowManager);
            viewModel.DialogAnchor = anchor;
            bool? accepted = _windowManager.ShowDialog(viewModel, _windowManager.MainWindow);
            // Only a true result counts as accepted; false and null both give an empty sequence.
            // The check marks are read after the dialog has closed.
            return accepted == true ? viewModel.SelectedItems : Enumerable.Empty<NamespaceItem>();
        }
    }
}
