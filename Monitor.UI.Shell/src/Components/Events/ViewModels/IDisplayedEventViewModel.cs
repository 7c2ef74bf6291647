/*
 * Contract for one event in the events view: the event, its namespace, a fire command, its
 * parameter view models and a settable flag for whether their panel is expanded.
 */
using Jaldanex.Guide.Monitor.Model.Event;
using Jaldanex.Guide.Monitor.Ui.Components.Namespace.ViewModels;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Jaldanex.Guide.Monitor.Ui.Components.Events.ViewModels
{
    public interface IDisplayedEventViewModel
    {
        Event Event { get; }
        INamespaceViewModel Namespace { get; }
        ICommand FireEventCommand { get; }
        ReadOnlyObservableCollection<IEventParameterViewModel> Parameters { get; }
        bool IsParameterViewExpanded { get; set; }
    }
}
