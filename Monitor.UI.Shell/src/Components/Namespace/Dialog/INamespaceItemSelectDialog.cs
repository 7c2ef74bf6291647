/*
 * Contract for a dialog shown at an anchor with info text that returns the namespace items chosen.
 */
using System.Collections.Generic;

namespace Jaldanex.Guide.Monitor.Ui.Components.Namespace.Dialog
{
    interface INamespaceItemSelectDialog
    {
        IEnumerable<NamespaceItem> Show(string infoText, IEnumerable<NamespaceItem> items, object anchor);
    }
}
