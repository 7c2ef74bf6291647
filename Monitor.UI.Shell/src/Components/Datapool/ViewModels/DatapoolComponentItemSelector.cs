/*
 * Lets the user pick datapool items through the shared namespace item selection dialog. Each
 * available item is keyed by a NamespaceItem built from its name and namespace id, and the keys
 * the dialog returns are mapped back to the original items.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Monitor.Ui.Components.Namespace.Dialog;

namespace Jaldanex.Guide.Monitor.Ui.Components.Datapool.ViewModels
{
    [Export(typeof(IDatapoolComponentItemSelector))]
    internal class DatapoolComponentItemSelector : IDatapoolComponentItemSelector
    {
        private readonly INamespaceItemSelectDialog _selectDialog;

        [ImportingConstructor]
        public DatapoolComponentItemSelector(INamespaceItemSelectDialog selectDialog)
        {
            _selectDialog = selectDialog;
        }

        public IEnumerable<DatapoolItem> ShowAndSelect(IEnumerable<DatapoolItem> availableItems, object anchor)
        {
            // ToDictionary throws ArgumentException if two available items produce keys that
            // compare equal.
            var itemMap = availableItems.ToDictionary(datapoolItem => new NamespaceItem(datapoolItem.Name, datapoolItem.NamespaceId),
                                                      datapoolItem => datapoolItem);

            var dialogResult = _selectDialog.Show(Resources.Datapool_AvailableItems_Label, itemMap.Keys, anchor);
            // Select is lazy, so the lookups run only when the caller enumerates the result, and a
            // returned key that is not in the map would throw KeyNotFoundException.
            return dialogResult.Select(namespaceItem => itemMap[namespaceItem]);
        }
    }
}
