/*
 * Contract for a picker shown at an anchor object that returns the events chosen from those
 * offered.
 */
using Jaldanex.Guide.Monitor.Model.Event;
using System.Collections.Generic;

namespace Jaldanex.Guide.Monitor.Ui.Components.Events.ViewModels
{
    interface IEventSelector
    {
        IEnumerable<Event> ShowAndSelect(IEnumerable<Event> availableEvents, object anchor);
    }
}
