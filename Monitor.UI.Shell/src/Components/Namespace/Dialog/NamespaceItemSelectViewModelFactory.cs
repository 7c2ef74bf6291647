/*
 * Builds the select dialog view model: each offered item is paired with the namespace view model
 * resolved from its NamespaceId, and the rows are sorted by item name with the shared default
 * string comparer.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Monitor.Ui.Components.Namespace.Dialog.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Monitor.Ui.Components.Namespace.Dialog
{
    [Export(typeof(INamespaceItemSelectViewModelFactory))]
    internal class NamespaceItemSelectViewModelFactory : INamespaceItemSelectViewModelFactory
    {
        private readonly INamespaceViewModelFactory _namespaceViewModelFactory;

        [ImportingConstructor]
        public NamespaceItemSelectViewModelFactory(INamespaceViewModelFactory namespaceViewModelFactory)
        {
            _namespaceViewModelFactory = namespaceViewModelFactory;
        }

        public NamespaceItemSelectorOverlayViewmodel Create(string infoText, IEnumerable<NamespaceItem> items, IWindowManager windowManager)
        {
            // OrderBy is deferred; the view model constructor materializes the sequence with
            // ToList, so the namespace lookup runs there, once per item, even when items share an
            // id.
            var itemViewModels = items
                .Select(item => (INamespaceItemViewModel)new NamespaceItemViewModel(item, _namespaceViewModelFactory.Create(item.NamespaceId)))
                .OrderBy(item => item.Item.Name, Guide.Ui.DefaultStringComparer.DefaultInstance);
            return new NamespaceItemSelectorOverlayViewmodel(infoText, itemViewModels, windowManager);
        }
    }
}
