/*
 * Contract for one namespace item row in the selection dialog: the item and its namespace view
 * model.
 */
using Jaldanex.Guide.Monitor.Ui.Components.Namespace.ViewModels;

namespace Jaldanex.Guide.Monitor.Ui.Components.Namespace.Dialog.ViewModels
{
    public interface INamespaceItemViewModel
    {
        NamespaceItem Item { get; }
        INamespaceViewModel Namespace { get; }
    }
}
