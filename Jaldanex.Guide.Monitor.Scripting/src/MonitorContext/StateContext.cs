namespace Jaldanex.Guide.Monitor.Scripting.MonitorContext
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;

    using Jaldanex.Guide.Monitor.Model;
    using Jaldanex.Guide.Monitor.Scripting.Exceptions;
    using Jaldanex.Guide.Monitor.Service;

    /// <summary>
    /// StateMachine context.
    /// </summary>
    internal class StateContext : IStateContext
    {
        /// <summary>
        /// helper constant for waits and results that do not depend on a state id
        /// </summary>
        private const uint StateIdIgnored = 0;

        /// <summary>
        /// State machine service.
        /// </summary>
        private readonly IStateMachineService _stateMachineService;

        /// <summary>
        /// execute waiting tasks
        /// </summary>
        private readonly ITaskResultHandler<StateWaitHandle, uint> _stateContextResultHandler;

        /// <summary>
        /// model service
        /// </summary>
        private readonly IModelService _modelService;

        /// <summary>
        /// Constructs a new state context.
        /// </summary>
        /// <param name="stateMachineService">State machine service.</param>
        /// <param name="taskResultHandler">Handler for the waiting tasks.</param>
        /// <param name="modelService">Model service.</param>
        /// <param name="tokenSource">Cancelation token source.</param>
        public StateContext(
            IStateMachineService stateMachineService,
            ITaskResultHandler<StateWaitHandle, uint> taskResultHandler,
            IModelService modelService,
            System.Threading.CancellationTokenSource tokenSource)
        {
            tokenSource.Token.Register(this.SetCanceled);
            this._stateMachineService = stateMachineService;
            this._stateContextResultHandler = taskResultHandler;
            this._modelService = modelService;
            this._stateMachineService.StateEntered += this.OnStateEntered;
            this._stateMachineService.StateExited += this.OnStateExited;
            this._stateMachineService.StateMachineStarted += this.OnStateMachineStart;
            this._stateMachineService.StateMachineStopped += this.OnStateMachineStop;
        }

        /// <summary>
        /// Function to cancel underlying background tasks.
        /// </summary>
        private void SetCanceled()
        {
            this._stateContextResultHandler.CancelTasks();
        }

        /// <summary>
        /// Callback on state entered event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument</param>
        private void OnStateEntered(object sender, StateEnteredEventArgs e)
        {
            var key = new StateWaitHandle(e.StateEntered.StateMachineId, e.StateEntered.StateId, Mode.Enter);
            this._stateContextResultHandler.SetResult(key, StateIdIgnored);
        }

        /// <summary>
        /// Callback on state exited event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument</param>
        private void OnStateExited(object sender, StateExitedEventArgs e)
        {
            var key = new StateWaitHandle(e.StateExited.StateMachineId, e.StateExited.StateId, Mode.Exit);
            this._stateContextResultHandler.SetResult(key, StateIdIgnored);
        }

        /// <summary>
        /// Callback on state machine start.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument</param>
        private void OnStateMachineStart(object sender, StateMachineStartedEventArgs e)
        {
            var key = new StateWaitHandle(e.StateMachineStarted.StateMachineId, StateIdIgnored, Mode.StatemachineStarted);

            // Save Id of state machine that was started (except of 'stateId', 'OnStateMachineStart' is called with same parameters as 'WaitForStateMachineStart')
            this._stateContextResultHandler.SetResult(key, e.StateMachineStarted.StateMachineId);
        }

        /// <summary>
        /// Callback on state machine stop.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument</param>
        private void OnStateMachineStop(object sender, StateMachineStoppedEventArgs e)
        {
            var key = new StateWaitHandle(e.StateMachineStopped.StateMachineId, StateIdIgnored, Mode.StatemachineStopped);

            // Save Id of state machine that was stopped (except of 'stateId', 'OnStateMachineStop' is called with same parameters as 'WaitForStateMachineStop')
            this._stateContextResultHandler.SetResult(key, e.StateMachineStopped.StateMachineId);
        }

        /// <summary>
        /// Returns the id of a state.
        /// </summary>
        /// <param name="stateMachineName">Statemachine name</param>
        /// <param name="stateName">State name</param>
        /// <returns>State id.</returns>
        /// <exception cref="ScriptExecutionException"><c>ScriptExecutionException</c>.</exception>
        private uint GetStateId(string stateMachineName, string stateName)
        {
            var stateMachine = this._modelService.Model.Statemachines.FirstOrDefault(
                statemachine => statemachine.Name == stateMachineName);

            if (stateMachine == null)
            {
                throw new ScriptExecutionException("State machine'" + stateMachineName + "' not found.");
            }

            var states = stateMachine.Children.Where(state => state.Name == stateName);

            if (!states.Any())
            {
                throw new ScriptExecutionException("State '" + stateName + "' not found.");
            }

            if (states.Count() > 1)
            {
                throw new ScriptExecutionException("State '" + stateName + "' found more than once.");
            }

            return (uint)states.First().Id;
        }

        /// <summary>
        /// Returns a state machine.
        /// </summary>
        /// <param name="id">State machine id</param>
        /// <returns>A state machine.</returns>
        private StateMachine GetStateMachine(uint id)
        {
            return this._modelService.Model.Statemachines.FirstOrDefault(
                statemachine => statemachine.Id == id);
        }

        /// <summary>
        /// Returns a state.
        /// </summary>
        /// <param name="id">State id</param>
        /// <returns>A state.</returns>
        private State GetState(uint id)
        {
            return this._modelService.Model.States.FirstOrDefault(
                state => state.Id == id);
        }

        /// <summary>
        /// Returns the id of a state machine.
        /// </summary>
        /// <param name="stateMachineName">State machine name.</param>
        /// <returns>A state machine id.</returns>
        /// <exception cref="ScriptExecutionException">ScriptExecutionException</exception>
        private uint GetStateMachineId(string stateMachineName)
        {
            StateMachine stateMachine = null;

            try
            {
                stateMachine = this._modelService.Model.Statemachines.SingleOrDefault(
                    machine => machine.Name == stateMachineName);
            }
            catch (InvalidOperationException exception)
            {
                throw new ScriptExecutionException("State machine '" + stateMachineName + "' found more than once.", exception);
            }

            if (stateMachine == null)
            {
                throw new ScriptExecutionException("State machine '" + stateMachineName + "' not found.");
            }

            return (uint)stateMachine.Id;
        }

        /// <summary>
        /// Get the current state from a state machine.
        /// </summary>
        /// <param name="stateMachineName">State machine name.</param>
        /// <returns>Current state.</returns>
        public async Task<State> GetCurrentState(string stateMachineName)
        {
            var stateMachineId = this.GetStateMachineId(stateMachineName);
            var state = await this.GetCurrentState(stateMachineId);

            return state;
        }

        /// <summary>
        /// Get the current state from a state machine.
        /// </summary>
        /// <param name="stateMachineId">State machine id.</param>
        /// <returns>Current state.</returns>
        public async Task<State> GetCurrentState(uint stateMachineId)
        {
            if (stateMachineId >= this._modelService.Model.Statemachines.Count())
            {
                throw new ScriptExecutionException($"State Machine with ID '{stateMachineId}' is not found.");
            }

            var stateId = await this._stateMachineService.SendGetCurrentStateRequest(stateMachineId);

            if (stateId == -1)
            {
                throw new ScriptExecutionException("State Machine is not available or is not running currently");
            }

            var stateObj = this.GetState((uint)stateId);

            return stateObj;
        }

        /// <summary>
        /// Wait till the statemachine enters the given state.
        /// </summary>
        /// <param name="stateMachine">State machine to wait for.</param>
        /// <param name="stateName">State to wait for.</param>
        /// <returns>State object of state</returns>
        public async Task<State> WaitForStateEnter(string stateMachine, string stateName)
        {
            var stateId = this.GetStateId(stateMachine, stateName);

            await this.WaitForStateMachineAction(this.GetStateMachineId(stateMachine), stateId, Mode.Enter);

            return this.GetState(stateId);
        }

        /// <summary>
        /// Wait till the statemachine exits the given state.
        /// </summary>
        /// <param name="stateMachine">StateMachine to wait for.</param>
        /// <param name="stateName">State to wait for.</param>
        /// <returns>State object of the state.</returns>
        public async Task<State> WaitForStateExit(string stateMachine, string stateName)
        {
            var stateId = this.GetStateId(stateMachine, stateName);

            await this.WaitForStateMachineAction(this.GetStateMachineId(stateMachine), stateId, Mode.Exit);

            return this.GetState(stateId);
        }

        /// <summary>
        /// Check if a statemachine id and a state id valid or not.
        /// </summary>
        /// <param name="stateMachineId">statemachine Id</param>
        /// <param name="stateId">state Id</param>
        /// <exception cref="ScriptExecutionException">ScriptExecutionException</exception>
        private void IsStateMachineIdAndStateIdValid(uint stateMachineId, uint stateId)
        {
            if (stateMachineId >= this._modelService.Model.Statemachines.Count())
            {
                throw new ScriptExecutionException($"State Machine with ID '{stateMachineId}' is not found.");
            }

            if (stateId >= this._modelService.Model.States.Count())
            {
                throw new ScriptExecutionException($"State with ID '{stateId}' is not found");
            }
        }

        /// <summary>
        /// Check if a statemachine id valid or not.
        /// </summary>
        /// <param name="stateMachineId">statemachine Id</param>
        /// <exception cref="ScriptExecutionException">ScriptExecutionException</exception>
        private void IsStateMachineIdValid(uint stateMachineId)
        {
            if (stateMachineId >= this._modelService.Model.Statemachines.Count())
            {
                throw new ScriptExecutionException($"State Machine with ID '{stateMachineId}' is not found.");
            }
        }

        /// <summary>
        /// Wait till the statemachine enters the given state.
        /// </summary>
        /// <param name="stateMachineId">StateMachine to wait for.</param>
        /// <param name="stateId">State to wait for.</param>
        /// <returns>State</returns>
        public async Task<State> WaitForStateEnter(uint stateMachineId, uint stateId)
        {
            this.IsStateMachineIdAndStateIdValid(stateMachineId, stateId);

            await this.WaitForStateMachineAction(stateMachineId, stateId, Mode.Enter);

            return this.GetState(stateId);
        }

        /// <summary>
        /// Wait till the statemachine exits the given state.
        /// </summary>
        /// <param name="stateMachineId">StateMachine to wait for.</param>
        /// <param name="stateId">State to wait for.</param>
        /// <returns>State</returns>
        public async Task<State> WaitForStateExit(uint stateMachineId, uint stateId)
        {
            this.IsStateMachineIdAndStateIdValid(stateMachineId, stateId);

            await this.WaitForStateMachineAction(stateMachineId, stateId, Mode.Exit);

            return this.GetState(stateId);
        }

        /// <summary>
        /// Waits till the state machine is started.
        /// </summary>
        /// <param name="stateMachineId">State machine to wait for.</param>
        /// <returns>State machine.</returns>
        public async Task<StateMachine> WaitForStateMachineStart(uint stateMachineId)
        {
            this.IsStateMachineIdValid(stateMachineId);

            await this.WaitForStateMachineAction(stateMachineId, StateIdIgnored, Mode.StatemachineStarted);

            return this.GetStateMachine(stateMachineId);
        }

        /// <summary>
        /// Waits till the state machine is started.
        /// </summary>
        /// <param name="stateMachineName">The state machine name.</param>
        /// <returns>State machine.</returns>
        public async Task<StateMachine> WaitForStateMachineStart(string stateMachineName)
        {
            var id = this.GetStateMachineId(stateMachineName);
            await this.WaitForStateMachineAction(id, StateIdIgnored, Mode.StatemachineStarted);

            return this.GetStateMachine(id);
        }

        /// <summary>
        /// Waits till the state machine is stopped.
        /// </summary>
        /// <param name="stateMachineId">State machine to wait for.</param>
        /// <returns>Stopped state machine.</returns>
        public async Task<StateMachine> WaitForStateMachineStop(uint stateMachineId)
        {
            this.IsStateMachineIdValid(stateMachineId);

            await this.WaitForStateMachineAction(stateMachineId, StateIdIgnored, Mode.StatemachineStopped);

            return this.GetStateMachine(stateMachineId);
        }

        /// <summary>
        /// Waits till the state machine is stopped.
        /// </summary>
        /// <param name="stateMachineName">The state machine name.</param>
        /// <returns>Stopped state machine.</returns>
        public async Task<StateMachine> WaitForStateMachineStop(string stateMachineName)
        {
            var id = this.GetStateMachineId(stateMachineName);
            await this.WaitForStateMachineAction(id, StateIdIgnored, Mode.StatemachineStopped);

            return this.GetStateMachine(id);
        }

        /// <summary>
        /// Helper to create a taskCompletionSource object that will be set if a statemachine reaches an expected state
        /// and await the underlying task.
        /// </summary>
        /// <param name="stateMachineId">The state machine id to wait for.</param>
        /// <param name="stateId">State to wait for.</param>
        /// <param name="mode">Wait mode.</param>
        /// <returns>A task for 'WaitForState' methods.</returns>
        private async Task<uint> WaitForStateMachineAction(uint stateMachineId, uint stateId, Mode mode)
        {
            StateWaitHandle key = new StateWaitHandle(stateMachineId, stateId, mode);

            var source = this._stateContextResultHandler.CreateTaskCompletionSource(key);

            var result = await source.Task;

            return result;
        }
    }
}
