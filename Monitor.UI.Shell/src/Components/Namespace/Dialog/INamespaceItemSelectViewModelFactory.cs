/*
 * Contract for building the namespace item selector's overlay view model from info text, the items
 * on offer and a window manager.
 */
using Jaldanex.Guide.Monitor.Ui.Components.Namespace.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;
using System.Collections.Generic;

namespace Jaldanex.Guide.Monitor.Ui.Components.Namespace.Dialog
{
    interface INamespaceItemSelectViewModelFactory
    {
        NamespaceItemSelectorOverlayViewmodel Create(string infoText, IEnumerable<NamespaceItem> items,
            IWindowManager windowManager);
    }
}
