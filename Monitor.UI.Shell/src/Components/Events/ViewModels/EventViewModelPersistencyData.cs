/*
 * Holds event view state for saving and restoring: a list of entries, each with an event's id,
 * name, group id, parameter-view flag and parameter values.
 */
using System;
using System.Windows;
using System.Collections.Generic;

namespace Jaldanex.Guide.Monitor.Ui.Components.Events.ViewModels
{
    public class EventViewModelPersistencyData
    {
        public class EventInfo
        {
            public uint Id { get; set; }
            public String Name { get; set; }
            public uint GroupId { get; set; }
            public Boolean ParameterViewOpen { get; set; }
            public List<Parameter> Parameters { get; set; }
        }
        public class Parameter
        {
            /// <summary>
            /// Untyped, so each parameter may store any kind of value.
            /// </summary>
            public object Value { get; set; }
        }
        public List<EventInfo> StoredInfos { get; set; }
    }
}
