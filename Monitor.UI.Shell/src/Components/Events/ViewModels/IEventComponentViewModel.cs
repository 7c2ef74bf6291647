/*
 * Contract for a dockable events view that lists the displayed events, the events that can be
 * added and a settable selection, with commands to add events and to remove one or all displayed
 * ones.
 */
using Jaldanex.Guide.Monitor.Model.Event;
using Jaldanex.Guide.Monitor.Ui.Docking;
using Jaldanex.Guide.Ui.Mvvm;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Jaldanex.Guide.Monitor.Ui.Components.Events.ViewModels
{
    public interface IEventComponentViewModel : IDockableComponentViewModel
    {
        ReadOnlyObservableCollection<IDisplayedEventViewModel> DisplayedEvents { get; }
        IEnumerable<Event> AvailableEvents { get; }
        IList<IDisplayedEventViewModel> SelectionSet { get; set; }

        ICommand AddEventsCommand { get; }
        ICommand RemoveDisplayedEventCommand { get; }
        ICommand RemoveAllDisplayedEventsCommand { get; }
    }
}
