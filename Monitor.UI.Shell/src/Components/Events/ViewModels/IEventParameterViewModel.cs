/*
 * Contract for one event parameter: its definition, a settable model value and a value view model
 * that shows it.
 */
using Jaldanex.Guide.Monitor.Model.Event;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Ui.Values.ViewModels;

namespace Jaldanex.Guide.Monitor.Ui.Components.Events.ViewModels
{
    public interface IEventParameterViewModel
    {
        EventParameter Parameter { get; }
        ModelValue Value { get; set; }
        IValueViewModel ValueViewModel { get; }
    }
}
