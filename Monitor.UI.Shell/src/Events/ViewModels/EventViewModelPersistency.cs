using Jaldanex.Guide.Monitor.Model.Event;
using Jaldanex.Guide.Monitor.Ui.Persistency;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Monitor.Ui.Events.ViewModels
{
    /// <summary>
    /// Class to load and save the persistent state of an EventViewModel.
    /// </summary>
    public static class EventViewModelPersistency
    {
        /// <summary>
        /// The data which is encapsulated to be stored.
        /// </summary>
        public class PersistencyData
        {
            /// <summary>
            /// Gets or sets the information about the displayed events.
            /// </summary>
            public List<EventInfo> StoredInfos { get; set; }

            /// <summary>
            /// The stored information about a single displayed event.
            /// </summary>
            public class EventInfo
            {
                /// <summary>
                /// Gets or sets the event ID.
                /// </summary>
                public uint Id { get; set; }

                /// <summary>
                /// Gets or sets the event name.
                /// </summary>
                public string Name { get; set; }

                /// <summary>
                /// Gets or sets whether the parameter view is open.
                /// </summary>
                public bool ParameterViewOpen { get; set; }

                /// <summary>
                /// Gets or sets the stored parameters.
                /// </summary>
                public List<Parameter> Parameters { get; set; }
            }

            /// <summary>
            /// The stored value of a single event parameter.
            /// </summary>
            public class Parameter
            {
                /// <summary>
                /// Gets or sets the parameter value.
                /// </summary>
                public object Value { get; set; }
            }
        }

        /// <summary>
        /// Gets the data type that is used internally.
        /// </summary>
        public static Type DataType => typeof(PersistencyData);

        /// <summary>
        /// Loads the state from the given persistency data.
        /// </summary>
        /// <param name="persistencyData">The state to load.</param>
        /// <param name="eventViewModel">The view model to restore the state into.</param>
        public static void Load(object persistencyData, EventComponentViewModel eventViewModel)
        {
            PersistencyData typedData = (PersistencyData)persistencyData;

            foreach (PersistencyData.EventInfo info in typedData.StoredInfos)
            {
                Event availableEvent = eventViewModel.AvailableEvents.FirstOrDefault(x => x.EventId == info.Id && x.Name == info.Name);
                var parameterValues = info.Parameters.Select(x => x.Value);

                if (availableEvent != null)
                {
                    eventViewModel.AddEventToDisplayed(availableEvent, parameterValues, info.ParameterViewOpen);
                }
            }
        }

        /// <summary>
        /// Saves the persistent state of the given view model.
        /// </summary>
        /// <param name="eventViewModel">The view model whose state should be saved.</param>
        /// <returns>The state data to save.</returns>
        public static object Save(EventComponentViewModel eventViewModel)
        {
            return new PersistencyData { StoredInfos = eventViewModel.DisplayedEvents.Select(CreateEventInfo).ToList() };
        }

        private static PersistencyData.EventInfo CreateEventInfo(IDisplayedEventViewModel eventViewModel)
        {
            return new PersistencyData.EventInfo
            {
                Id = eventViewModel.Event.EventId,
                Name = eventViewModel.Event.Name,
                Parameters = GetParameterValues(eventViewModel).ToList(),
                ParameterViewOpen = eventViewModel.IsParameterViewExpanded
            };
        }

        private static IEnumerable<PersistencyData.Parameter> GetParameterValues(IDisplayedEventViewModel eventViewModel)
        {
            return eventViewModel.Parameters.Select(x => new PersistencyData.Parameter { Value = x.Value.Value });
        }
    }
}
