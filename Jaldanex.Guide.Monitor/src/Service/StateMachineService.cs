/*
 * Mirrors the model's state machines at runtime and relays state-machine notifications from the
 * connection. On each model update the runtime list is rebuilt from the model. On connect, the
 * change-notification feature is enabled and every machine's current state is queried; on
 * disconnect, all machines are marked not running. Incoming StateEntered, StateExited,
 * StateMachineStarted and StateMachineStopped messages are logged with names looked up in the
 * model, applied to the matching runtime machine where relevant, and re-raised as events. The
 * _registered flag records whether the feature is enabled on the current connection.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Jaldanex.Guide.Module;
using Jaldanex.Guide.Monitor.Connection;
using Jaldanex.Guide.Monitor.Messages.StateMachine;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Utilities;
using Prism.Mef.Modularity;

namespace Jaldanex.Guide.Monitor.Service
{
	[ModuleExport(typeof(StateMachineService))]
	[Export(typeof(IStateMachineService))]
	internal class StateMachineService : GuideModule, IStateMachineService
	{
		/// <summary>
		/// Sentinel returned by SendGetCurrentStateRequest when the response carries a nonzero
		/// ErrorCode or the request throws; UpdateAllStateMachinesStatus reads it as "not running".
		/// </summary>
		internal const int NO_SUCH_STATE_MACHINE = -1;

		private readonly ILoggerService _loggerService;
		private readonly IConnectionService _connectionService;
		private readonly IModelService _modelService;

		/// <summary>
		/// True only after an enable message was sent successfully on the current connection. It is
		/// reset on disconnect so the next connect sends the enable message again.
		/// </summary>
		private bool _registered;

		/// <summary>
		/// Rebuilt from scratch on every model update, so runtime status (IsRunning, CurrentState)
		/// set before the update is lost.
		/// </summary>
		public Collection<RuntimeStateMachine> RuntimeStateMachines { get; } = new Collection<RuntimeStateMachine>();

		/// <inheritdoc />
		public event EventHandler RuntimeStateMachinesChanged;

		/// <inheritdoc />
		public event EventHandler<StateEnteredEventArgs> StateEntered;

		/// <inheritdoc />
		public event EventHandler<StateExitedEventArgs> StateExited;

		public event EventHandler<CurrentStateEventArgs> CurrentState;

		/// <inheritdoc />
		public event EventHandler<StateMachineStartedEventArgs> StateMachineStarted;

		/// <inheritdoc />
		public event EventHandler<StateMachineStoppedEventArgs> StateMachineStopped;

		[ImportingConstructor]
		public StateMachineService(
			IApplicationLifecycleManager lifecycleManager,
			IModelService modelService,
			ILoggerService loggerService,
			IConnectionService connectionService
		) : base(lifecycleManager)
		{
			_modelService = modelService;
			_loggerService = loggerService;
			_connectionService = connectionService;

			// MessageReceived is subscribed once for the service's lifetime and stays attached
			// across disconnects and reconnects.
			_connectionService.Connected += ConnectionServiceOnConnected;
			_connectionService.Disconnected += ConnectionServiceOnDisconnected;
			_connectionService.MessageReceived += StateMessageReceived;

			_modelService.ModelUpdated += CreateRuntimeStateMachines;
		}

		/// <summary>
		/// Clears and refills the list before raising RuntimeStateMachinesChanged, so listeners see
		/// the complete new set, not a partial one.
		/// </summary>
		private void CreateRuntimeStateMachines(object sender, EventArgs args)
		{
			RuntimeStateMachines.Clear();
			foreach (StateMachine modelStateMachine in _modelService.Model.Statemachines)
			{
				var stateMachine = new RuntimeStateMachine(modelStateMachine);
				RuntimeStateMachines.Add(stateMachine);
			}
			RuntimeStateMachinesChanged.Raise(this, EventArgs.Empty);
		}

		/// <summary>
		/// If no connection exists yet, the send is skipped and ConnectionServiceOnConnected
		/// enables the feature once connected.
		/// </summary>
		public override void StartUpComplete()
		{
			RequestStateMachineChanges(true);
			base.StartUpComplete();
		}

		public void RequestStateMachineChanges(bool enable)
		{
			SendEnableStateMachineFeature(enable);
		}

		/// <summary>
		/// Returns the state id as an int. A nonzero ErrorCode or any exception from the request
		/// both map to NO_SUCH_STATE_MACHINE, so callers never see an exception.
		/// </summary>
		public async Task<int> SendGetCurrentStateRequest(uint stateMachineId)
		{
			var requestMessage = new GetCurrentStateRequest { StateMachineId = stateMachineId };

			try
			{
				CurrentStateResponse responseMessage =
					await _connectionService.GetResponseAsync<CurrentStateResponse>(requestMessage);
				if (responseMessage.ErrorCode != 0)
				{
					return NO_SUCH_STATE_MACHINE;
				}

				return (int)responseMessage.StateId;
			}
			catch (Exception)
			{
				return NO_SUCH_STATE_MACHINE;
			}
		}

		/// <summary>
		/// Iterates a ToList snapshot, because a model update can clear RuntimeStateMachines while
		/// a request is being awaited. Machines are queried one at a time. A valid answer sets
		/// CurrentState and IsRunning = true; the sentinel sets IsRunning = false.
		/// </summary>
		private async void UpdateAllStateMachinesStatus()
		{
			foreach (RuntimeStateMachine runtimeStateMachine in RuntimeStateMachines.ToList())
			{
				int currentStateId = await SendGetCurrentStateRequest((uint)runtimeStateMachine.Id);
				if (currentStateId != NO_SUCH_STATE_MACHINE)
				{
					UpdateRuntimeStateMachineCurrentState((uint)runtimeStateMachine.Id, (uint)currentStateId);
					runtimeStateMachine.IsRunning = true;
				}
				else
				{
					runtimeStateMachine.IsRunning = false;
				}
			}
		}

		private void SetAllStateMachinesNotRunning()
		{
			foreach (RuntimeStateMachine stateMachine in RuntimeStateMachines)
			{
				stateMachine.IsRunning = false;
			}
		}

		/// <summary>
		/// The enable call is fire-and-forget, so the status queries start without waiting for it
		/// to finish.
		/// </summary>
		private void ConnectionServiceOnConnected(object sender, EventArgs eventArgs)
		{
			SendEnableStateMachineFeature(true);
			UpdateAllStateMachinesStatus();
		}

		private void ConnectionServiceOnDisconnected(object sender, EventArgs eventArgs)
		{
			_registered = false;
			SetAllStateMachinesNotRunning();
		}

		/// <summary>
		/// Each message is handled by the first type it matches and then the method returns;
		/// unrecognised messages are ignored. Only StateEntered changes CurrentState. StateExited
		/// is logged and raised but does not clear the current state.
		/// </summary>
		private void StateMessageReceived(object sender, MessageReceivedEventArgs messageReceivedEventArgs)
		{
			var stateEntered = messageReceivedEventArgs.Message as StateEntered;
			if (stateEntered != null)
			{
				LogStateChange(stateEntered);
				UpdateRuntimeStateMachineCurrentState(stateEntered.StateMachineId, stateEntered.StateId);
				RaiseStateEntered(stateEntered);
				return;
			}

			var stateExited = messageReceivedEventArgs.Message as StateExited;
			if (stateExited != null)
			{
				LogStateChange(stateExited);
				RaiseStateExited(stateExited);
				return;
			}

			var stateMachineStarted = messageReceivedEventArgs.Message as StateMachineStarted;
			if (stateMachineStarted != null)
			{
				LogStateMachineChange(stateMachineStarted);
				UpdateRuntimeStateMachineRunning(stateMachineStarted.StateMachineId, true);
				RaiseStateMachineStarted(stateMachineStarted);
				return;
			}

			var stateMachineStopped = messageReceivedEventArgs.Message as StateMachineStopped;
			if (stateMachineStopped != null)
			{
				LogStateMachineChange(stateMachineStopped);
				UpdateRuntimeStateMachineRunning(stateMachineStopped.StateMachineId, false);
				RaiseStateMachineStopped(stateMachineStopped);
				return;
			}
		}

		/// <summary>
		/// An unknown machine id or a state id missing from the model is ignored silently, and the
		/// previous CurrentState is kept.
		/// </summary>
		private void UpdateRuntimeStateMachineCurrentState(uint stateMachineId, uint stateId)
		{
			RuntimeStateMachine runtimeStateMachine = FindRuntimeStateMachine(stateMachineId);
			if (runtimeStateMachine != null)
			{
				State newState = GetState(stateId);
				if (newState != null)
				{
					runtimeStateMachine.CurrentState = newState;
				}
			}
		}

		private void UpdateRuntimeStateMachineRunning(uint stateMachineId, bool isRunning)
		{
			RuntimeStateMachine runtimeStateMachine = FindRuntimeStateMachine(stateMachineId);
			if (runtimeStateMachine != null)
			{
				runtimeStateMachine.IsRunning = isRunning;
			}
		}

		private RuntimeStateMachine FindRuntimeStateMachine(uint stateMachineId)
		{
			return RuntimeStateMachines.FirstOrDefault(x => x.Id == stateMachineId);
		}

		private void RaiseStateEntered(StateEntered message)
		{
			StateEntered.Raise(this, new StateEnteredEventArgs(message));
		}

		private void RaiseStateExited(StateExited message)
		{
			StateExited.Raise(this, new StateExitedEventArgs(message));
		}

		private void RaiseCurrentState(CurrentStateResponse message)
		{
			CurrentState.Raise(this, new CurrentStateEventArgs(message));
		}

		private void RaiseStateMachineStarted(StateMachineStarted message)
		{
			StateMachineStarted.Raise(this, new StateMachineStartedEventArgs(message));
		}

		private void RaiseStateMachineStopped(StateMachineStopped message)
		{
			StateMachineStopped.Raise(this, new StateMachineStoppedEventArgs(message));
		}

		/// <summary>
		/// The name lookups return null for ids missing from the model, and string.Format renders a
		/// null argument as an empty string.
		/// </summary>
		private void LogStateChange(StateEntered message)
		{
			string logString = string.Format(
				Resources.StateMachine_StateEntered,
				GetStateMachineName(message.StateMachineId),
				GetStateName(message.StateId));

			_loggerService.LogInfo(this, logString);
		}

		private void LogStateChange(StateExited message)
		{
			string logString = string.Format(
				Resources.StateMachine_StateExited,
				GetStateMachineName(message.StateMachineId),
				GetStateName(message.StateId));

			_loggerService.LogInfo(this, logString);
		}

		private void LogStateChange(CurrentStateResponse message)
		{
			string logString = $"[{GetStateMachineName(message.StateMachineId)}] Current state: {GetStateName(message.StateId)}";

			_loggerService.LogInfo(this, logString);
		}

		private void LogStateMachineChange(StateMachineStarted message)
		{
			string logString = string.Format(
				Resources.StateMachine_Started,
				GetStateMachineName(message.StateMachineId));

			_loggerService.LogInfo(this, logString);
		}

		private void LogStateMachineChange(StateMachineStopped message)
		{
			string logString = string.Format(
				Resources.StateMachine_Stopped,
				GetStateMachineName(message.StateMachineId));

			_loggerService.LogInfo(this, logString);
		}

		private State GetState(uint stateId)
		{
			return _modelService.Model.States.FirstOrDefault(state => state.Id == stateId);
		}

		private string GetStateName(uint stateId)
		{
			return _modelService.Model.States
				.Where(state => state.Id == stateId)
				.Select(state => state.Name)
				.FirstOrDefault();
		}

		private string GetStateMachineName(uint stateMachineId)
		{
			return _modelService.Model.Statemachines
				.Where(machine => machine.Id == stateMachineId)
				.Select(machine => machine.Name)
				.FirstOrDefault();
		}

		/// <summary>
		/// Sends only while connected and only when the requested value differs from _registered.
		/// For example, with _registered false, enable = true sends the message and then sets
		/// _registered to true, and a second call with true returns at once. _registered changes
		/// only after a successful send. A failure is logged and leaves the flag unchanged, so a
		/// later call retries.
		/// </summary>
		private async void SendEnableStateMachineFeature(bool enable)
		{
			if (_connectionService.IsConnected)
			{
				if (enable == _registered)
				{
					return;
				}

				var enableFeature = new Messages.EnableFeature
				{
					Enabled = enable,
					FeatureId = StateMachineFeatures.NOTIFY_STATE_MACHINE_CHANGES,
				};
				try
				{
					await _connectionService.SendAsync(enableFeature);
					_registered = enable;
				}
				catch (Exception exception)
				{
					_loggerService.LogError(this, exception.Message);
				}
			}
		}
	}
}
