using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Model;

namespace Jaldanex.Guide.Monitor.Scripting.MonitorContext
{
    /// <summary>
    /// Interface that provides the method set involving state machines and states.
    /// </summary>
    public interface IStateContext
    {
        /// <summary>
        /// Wait for the start event of a state machine by ID.
        /// </summary>
        /// <param name="stateMachineId">Id of <see cref="StateMachine"/></param>
        Task<StateMachine> WaitForStateMachineStart(uint stateMachineId);

        /// <summary>
        /// Wait for the stop event of a state machine by ID.
        /// </summary>
        /// <param name="stateMachineId">Id of <see cref="StateMachine"/></param>
        Task<StateMachine> WaitForStateMachineStop(uint stateMachineId);

        /// <summary>
        /// Wait for the start event of a state machine by name.
        /// </summary>
        /// <param name="stateMachineName">Name of <see cref="StateMachine"/></param>
        Task<StateMachine> WaitForStateMachineStart(string stateMachineName);

        /// <summary>
        /// Wait for the stop event of a state machine by name.
        /// </summary>
        /// <param name="stateMachineName">Name of <see cref="StateMachine"/></param>
        Task<StateMachine> WaitForStateMachineStop(string stateMachineName);

        /// <summary>
        /// Get the current state of a state machine by ID.
        /// </summary>
        /// <param name="stateMachineId">Id of <see cref="StateMachine"/></param>
        Task<State> GetCurrentState(uint stateMachineId);

        /// <summary>
        /// Get the current state of a state machine by name.
        /// </summary>
        /// <param name="stateMachineName">Name of <see cref="StateMachine"/></param>
        Task<State> GetCurrentState(string stateMachineName);

        /// <summary>
        /// Wait for the enter event of a given state via state machine ID and state ID.
        /// </summary>
        /// <param name="stateMachineId">Id of <see cref="StateMachine"/></param>
        /// <param name="stateId">Id of <see cref="State"/></param>
        Task<State> WaitForStateEnter(uint stateMachineId, uint stateId);

        /// <summary>
        /// Wait for the exit event of a given state via state machine ID and state ID.
        /// </summary>
        /// <param name="stateMachineId">Id of <see cref="StateMachine"/></param>
        /// <param name="stateId">Id of <see cref="State"/></param>
        Task<State> WaitForStateExit(uint stateMachineId, uint stateId);

        /// <summary>
        /// Wait for the enter event of a given state via state machine name and state name.
        /// </summary>
        /// <param name="stateMachine">Name of <see cref="StateMachine"/></param>
        /// <param name="state">Name of <see cref="State"/></param>
        Task<State> WaitForStateEnter(string stateMachine, string state);

        /// <summary>
        /// Wait for the exit event of a given state via state machine name and state name.
        /// </summary>
        /// <param name="stateMachine">Name of <see cref="StateMachine"/></param>
        /// <param name="state">Name of <see cref="State"/></param>
        Task<State> WaitForStateExit(string stateMachine, string state);
    }
}
