/*
 * Contract for a view model that wraps a ModelValue and raises an event when it is updated.
 */
using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Ui.Values.ViewModels
{
    public interface IValueViewModel
    {
        ModelValue Value { get; set; }
        event System.EventHandler<ValueViewModelUpdatedArgs> ValueViewModelUpdated;
    }
}
