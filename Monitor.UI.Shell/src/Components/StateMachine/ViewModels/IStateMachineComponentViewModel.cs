/*
 * Contract for a dockable state machine view model that shows its state machines in two observable
 * lists, one static and one dynamic.
 */
using System.Collections.ObjectModel;
using Jaldanex.Guide.Monitor.Ui.Docking;

namespace Jaldanex.Guide.Monitor.Ui.Components.StateMachine.ViewModels
{
    public interface IStateMachineComponentViewModel : IDockableComponentViewModel
    {
        ObservableCollection<IDisplayedStateMachineViewModel> StaticStateMachines { get; }
        ObservableCollection<IDisplayedStateMachineViewModel> DynamicStateMachines { get; }
    }
}
