using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Jaldanex.Guide.Monitor.Service
{
    public interface IStateMachineService
    {
        void RequestStateMachineChanges(bool enable);

        Collection<RuntimeStateMachine> RuntimeStateMachines { get; }

        Task<int> SendGetCurrentStateRequest(uint stateMachineId);

        /// <summary>
        /// Called when the list of <see cref="RuntimeStateMachine"/>s has changed.
        /// This method is not thread safe. A marshaling to the expected thread must be done.
        /// </summary>
        event EventHandler RuntimeStateMachinesChanged;

        /// <summary>
        /// Called when any <see cref="RuntimeStateMachine"/> has been entered into a new <see cref="RuntimeState"/>.
        /// This method is not thread safe. A marshaling to the expected thread must be done.
        /// </summary>
        event EventHandler<StateEnteredEventArgs> StateEntered;

        /// <summary>
        /// Called when any <see cref="RuntimeStateMachine"/> has left a <see cref="RuntimeState"/>.
        /// This method is not thread safe. A marshaling to the expected thread must be done.
        /// </summary>
        event EventHandler<StateExitedEventArgs> StateExited;

        /// <summary>
        /// Called when <see cref="RuntimeStateMachine"/> sends current state.
        /// This method is not thread safe. A marshaling to the expected thread must be done.
        /// </summary>
        event EventHandler<CurrentStateEventArgs> CurrentState;

        /// <summary>
        /// Called when any <see cref="RuntimeStateMachine"/> was started.
        /// This method is not thread safe. A marshaling to the expected thread must be done.
        /// </summary>
        event EventHandler<StateMachineStartedEventArgs> StateMachineStarted;

        /// <summary>
        /// Called when any <see cref="RuntimeStateMachine"/> was stopped.
        /// This method is not thread safe. A marshaling to the expected thread must be done.
        /// </summary>
        event EventHandler<StateMachineStoppedEventArgs> StateMachineStopped;
    }
}
