/*
 * Lets the user pick from a set of events by wrapping each event as a namespace item built from
 * its name and namespace id. It then shows the injected namespace dialog at the given anchor and
 * maps the chosen items back to their events.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

using Jaldanex.Guide.Monitor.Ui.Components.Namespace.Dialog;

namespace Jaldanex.Guide.Monitor.Ui.Components.Events.ViewModels
{
    [Export(typeof(IEventSelector))]
    internal class EventSelector : IEventSelector
    {
        private readonly INamespaceItemSelectDialog _namespaceDialog;

        [ImportingConstructor]
        public EventSelector(INamespaceItemSelectDialog namespaceDialog)
        {
            _namespaceDialog = namespaceDialog;
        }

        public IEnumerable<Model.Event.Event> ShowAndSelect(IEnumerable<Model.Event.Event> availableEvents, object anchor)
        {
            var itemMap = availableEvents.ToDictionary(@event => new NamespaceItem(@event.Name, @event.NamespaceId), @event => @event);
            var selectedItems = _namespaceDialog.Show(Properties.Resources.Events_AvailableEvents_Label, itemMap.Keys, anchor);
            // Deferred: items map back only when the result is enumerated, and any item not among
            // the keys throws KeyNotFoundException.
            return selectedItems.Select(namespaceItem => itemMap[namespaceItem]);
        }
    }
}
