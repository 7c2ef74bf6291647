/*
 * Contract for building displayed event view models from an event.
 */
using Jaldanex.Guide.Monitor.Model.Event;
using System.Collections.Generic;

namespace Jaldanex.Guide.Monitor.Ui.Components.Events.ViewModels
{
    interface IDisplayedEventViewModelFactory
    {
        IDisplayedEventViewModel Create(Event eventInfo);

        /// <summary>
        /// Also takes parameter values and says whether the parameter view opens expanded.
        /// </summary>
        IDisplayedEventViewModel Create(Event eventInfo, IEnumerable<object> parameterValues, bool openParameterView);
    }
}
