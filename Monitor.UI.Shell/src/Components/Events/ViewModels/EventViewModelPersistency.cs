/*
 * Converts the event panel's displayed events to and from EventViewModelPersistencyData. For each
 * displayed event, Save records its id, group id, name, raw parameter values and whether its
 * parameter view is expanded. Load matches each stored entry against the panel's available events
 * and re-adds a match with the stored values and open state. Entries with no match are reported to
 * the watchlist controller as missing events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Monitor.Ui.Watchlist;

namespace Jaldanex.Guide.Monitor.Ui.Components.Events.ViewModels
{
    internal static class EventViewModelPersistency
    {
#region Properties
        public static Type DataType => typeof(EventViewModelPersistencyData);
#endregion
#region Methods
        public static void Load(object persistencyData, EventComponentViewModel eventViewModel, IPersistentWatchlistController watchlistController)
        {
            // The cast expects an object of DataType; any other type throws an
            // InvalidCastException.
            var eventViewModelPersistencyData = (EventViewModelPersistencyData)persistencyData;

            foreach (var info in eventViewModelPersistencyData.StoredInfos)
            {
                // Id, group id and name must all match, and the first match is used. A stored
                // entry that appears twice is added twice.
                var availableEvent = eventViewModel.AvailableEvents.FirstOrDefault(ev =>
                    ev.EventId == info.Id &&
                    ev.GroupId == info.GroupId &&
                    ev.Name == info.Name);
                // The stored raw values become the defaults, and the factory applies each one only
                // when its runtime type matches the parameter's default.
                var parameters = info.Parameters.Select(param => param.Value);
                if (availableEvent != null)
                {
                    eventViewModel.AddEventToDisplayed(availableEvent, parameters, info.ParameterViewOpen);
                }
                else
                {
                    // The missing item is reported under the kind "Event" with its stored name.
                    watchlistController.AddMissingWatchListItem("Event", info.Name);
                }
            }
        }

        public static object Save(EventComponentViewModel eventViewModel)
        {
            var persistencyData = new EventViewModelPersistencyData
            {
                StoredInfos = eventViewModel.DisplayedEvents.Select(CreateEventInfo).ToList()
            };
            return persistencyData;
        }

        private static EventViewModelPersistencyData.EventInfo CreateEventInfo(IDisplayedEventViewModel eventViewModel)
        {
            return new EventViewModelPersistencyData.EventInfo
            {
                Id = eventViewModel.Event.EventId,
                Name = eventViewModel.Event.Name,
                GroupId = eventViewModel.Event.GroupId,
                Parameters = GetParameterValues(eventViewModel).ToList(),
                ParameterViewOpen = eventViewModel.IsParameterViewExpanded
            };
        }

        private static IEnumerable<EventViewModelPersistencyData.Parameter> GetParameterValues(IDisplayedEventViewModel eventViewModel)
        {
            // Only the raw value inside each ModelValue is saved, in parameter order, so that Load
            // can pass it back by position.
            return eventViewModel.Parameters.Select(x => new EventViewModelPersistencyData.Parameter { Value = x.Value.Value });
        }

#endregion
    }
}
