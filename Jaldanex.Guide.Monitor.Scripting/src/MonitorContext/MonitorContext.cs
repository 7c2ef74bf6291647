/*
 * Acts as the single object scripts call. It holds the cancellation token source and the model
 * service, writes text to the script logger, and forwards datapool, event, screenshot, state and
 * aspect calls unchanged to the sub-contexts it receives. RequestCancellation cancels the token
 * source it was given. Contexts that registered on that same source, as DatapoolContext and
 * EventContext do in their constructors, then cancel their pending waits. Some forwarders await
 * the sub-context while others return its task directly, which affects how synchronously thrown
 * exceptions reach the caller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Scripting.Output;
using Jaldanex.Guide.Monitor.Utilities;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Scripting.Exceptions;
using Jaldanex.Guide.Monitor.Service;

namespace Jaldanex.Guide.Monitor.Scripting.MonitorContext
{
    internal class MonitorContext : IMonitorContextInternal, IMonitorContext
    {
        private readonly IModelService _modelService;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly IScriptLogger _scriptLogger;
        private readonly IDatapoolContext _datapoolContext;
        private readonly IEventContext _eventContext;
        private readonly IScreenshotContext _screenshotContext;
        private readonly IStateContext _stateContext;
        private IAspectContext _aspectContext;

        /// <summary>
        /// Exposes the token of the held source so script code can observe or pass on cancellation.
        /// </summary>
        public CancellationToken CancellationToken => _cancellationTokenSource.Token;

        /// <summary>
        /// Read through the model service on every access, so it reflects whatever model the
        /// service currently holds.
        /// </summary>
        public Monitor.Model.Model Model => _modelService.Model;

        public MonitorContext(CancellationTokenSource tokenSource, IModelService modelService,
            IScriptLogger scriptLogger, IDatapoolContext datapoolContext, IEventContext eventContext,
            IScreenshotContext screenshotContext, IStateContext stateContext,
            IAspectContext aspectContext)
        {
            _modelService = modelService;
            _scriptLogger = scriptLogger;
            _cancellationTokenSource = tokenSource;
            _datapoolContext = datapoolContext;
            _eventContext = eventContext;
            _screenshotContext = screenshotContext;
            _stateContext = stateContext;
            _aspectContext = aspectContext;
        }

        public void RequestCancellation()
        {
            // Cancels the held source; callbacks registered on its token run as part of this call.
            _cancellationTokenSource.Cancel();
        }

        public Task Write(string text)
        {
            // Logging happens synchronously, and an already completed task is returned.
            _scriptLogger.LogMessage(text, Output.Severity.Write);
            return Task.FromResult(0);
        }

        public async Task CaptureScreenshot(uint sceneId, string imagePath)
        {
            // Awaiting inside an async method means an exception thrown synchronously by the
            // sub-context is stored on the returned task instead of being thrown at the call.
            await _screenshotContext.CaptureScreenshot(sceneId, imagePath);
        }

        public async Task FireEvent(QualifiedIdentifier name, params ModelValue[] parameters)
        {
            await _eventContext.FireEvent(name, parameters);
        }

        public async Task<IRuntimeEvent> WaitForEvent(QualifiedIdentifier name)
        {
            var runtimeEvent = await _eventContext.WaitForEvent(name);
            return runtimeEvent;
        }

        public async Task SubscribeEventGroup(int groupNumber)
        {
            await _eventContext.SubscribeEventGroup(groupNumber);
        }

        public async Task UnsubscribeEventGroup(int groupNumber)
        {
            await _eventContext.UnsubscribeEventGroup(groupNumber);
        }

        public Task<ModelValue> ReadDatapool(QualifiedIdentifier name)
        {
            // The datapool context's task is returned directly. A failed lookup there, which is
            // thrown synchronously, therefore reaches this method's caller as an immediate
            // exception.
            return _datapoolContext.ReadDatapool(name);
        }

        public async Task<ModelValue> WaitForDatapool(QualifiedIdentifier name)
        {
            // A TaskCanceledException from the datapool wait propagates unchanged through the
            // await.
            var result = await _datapoolContext.WaitForDatapool(name);
            return result;
        }

        public async Task WriteDatapool(QualifiedIdentifier name, ModelValue value)
        {
            await _datapoolContext.WriteDatapool(name, value);
        }

        public Task<uint> ReadDatapoolListLength(QualifiedIdentifier name)
        {
            return _datapoolContext.ReadDatapoolListLength(name);
        }

        public Task<ModelValue> ReadDatapoolListItemValue(QualifiedIdentifier name, uint index)
        {
            return _datapoolContext.ReadDatapoolListItemValue(name, index);
        }

        public Task WriteDatapoolList(QualifiedIdentifier name, uint index, ModelValue value)
        {
            return _datapoolContext.WriteDatapoolList(name, index, value);
        }

        public Task InsertDatapoolListItem(QualifiedIdentifier name, uint index, ModelValue value)
        {
            return _datapoolContext.InsertDatapoolListItem(name, index, value);
        }

        public Task RemoveDatapoolListItem(QualifiedIdentifier name, uint index)
        {
            return _datapoolContext.RemoveDatapoolListItem(name, index);
        }

        /// <summary>
        /// State waits come in id-based and name-based overloads; both are forwarded unchanged to
        /// the state context.
        /// </summary>
        public Task<State> WaitForStateEnter(uint stateMachineId, uint stateId)
        {
            return _stateContext.WaitForStateEnter(stateMachineId, stateId);
        }

        public Task<State> WaitForStateExit(uint stateMachineId, uint stateId)
        {
            return _stateContext.WaitForStateExit(stateMachineId, stateId);
        }

        public Task<State> WaitForStateEnter(string stateMachineName, string stateName)
        {
            return _stateContext.WaitForStateEnter(stateMachineName, stateName);
        }

        public Task<State> WaitForStateExit(string stateMachineName, string stateName)
        {
            return _stateContext.WaitForStateExit(stateMachineName, stateName);
        }

        public Task<State> GetCurrentState(uint stateMachineId)
        {
            return _stateContext.GetCurrentState(stateMachineId);
        }

        public Task<State> GetCurrentState(string stateMachineName)
        {
            return _stateContext.GetCurrentState(stateMachineName);
        }

        public Task<StateMachine> WaitForStateMachineStart(uint stateMachineId)
        {
            return _stateContext.WaitForStateMachineStart(stateMachineId);
        }

        public Task<StateMachine> WaitForStateMachineStop(uint stateMachineId)
        {
            return _stateContext.WaitForStateMachineStop(stateMachineId);
        }

        public Task<StateMachine> WaitForStateMachineStart(string stateMachineName)
        {
            return _stateContext.WaitForStateMachineStart(stateMachineName);
        }

        public Task<StateMachine> WaitForStateMachineStop(string stateMachineName)
        {
            return _stateContext.WaitForStateMachineStop(stateMachineName);
        }

        /// <summary>
        /// Language and skin calls go to the aspect context as they are.
        /// </summary>
        public Task SetLanguage(string languageName)
        {
            return _aspectContext.SetLanguage(languageName);
        }

        public Task SetSkin(string skinName)
        {
            return _aspectContext.SetSkin(skinName);
        }

        public Task<Language> GetCurrentLanguage()
        {
            return _aspectContext.GetCurrentLanguage();
        }

        public Task<Skin> GetCurrentSkin()
        {
            return _aspectContext.GetCurrentSkin();
        }
    }
}
