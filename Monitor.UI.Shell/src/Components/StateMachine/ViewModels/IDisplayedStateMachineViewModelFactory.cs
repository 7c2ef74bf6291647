/*
 * Contract for building a displayed state machine view model from a runtime state machine.
 */
using Jaldanex.Guide.Monitor.Service;

namespace Jaldanex.Guide.Monitor.Ui.Components.StateMachine.ViewModels
{
    interface IDisplayedStateMachineViewModelFactory
    {
        IDisplayedStateMachineViewModel Create(RuntimeStateMachine stateMachine);
    }
}
