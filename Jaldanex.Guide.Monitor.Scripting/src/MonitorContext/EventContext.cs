/*
 * Lets scripts fire model events with typed parameters and wait for incoming events, resolving
 * each event by name within its namespace. FireEvent copies each supplied value into a fresh
 * ModelValue built from the parameter's declared type id. A mismatch therefore surfaces as
 * InvalidCastException, reported with the expected type list. WaitForEvent registers a completion
 * source in the shared handler under the key "GroupId:EventId". OnEventReceived, attached to the
 * service's EventReceived in the constructor, completes the source with the same key, and
 * cancelling the token source cancels all pending waits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Model.Event;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Scripting.Exceptions;
using Jaldanex.Guide.Monitor.Scripting.Output;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Service.Exceptions;
using Jaldanex.Guide.Monitor.Service.Namespace;
using Jaldanex.Guide.Monitor.Utilities;

namespace Jaldanex.Guide.Monitor.Scripting.MonitorContext
{
    internal class EventContext : IEventContext
    {
        private readonly IEventService _eventService;
        private readonly IModelService _modelService;
        private readonly ITaskResultHandler<string, IRuntimeEvent> _taskResultHandler;
        private readonly IScriptLogger _scriptLogger;
        private readonly IModelValueFactory _modelValueFactory;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly INamespaceService _namespaceService;

        public EventContext(IEventService eventService, IModelService modelService,
            IScriptLogger scriptLogger, IModelValueFactory modelValueFactory,
            ITaskResultHandler<string, IRuntimeEvent> taskResultHandler, CancellationTokenSource tokenSource, INamespaceService namespaceService)
        {
            _taskResultHandler = taskResultHandler;
            _cancellationTokenSource = tokenSource;
            // Once cancellation is requested, every event wait created through the handler is
            // cancelled.
            _cancellationTokenSource.Token.Register(SetCanceled);
            _modelService = modelService;
            _scriptLogger = scriptLogger;
            _modelValueFactory = modelValueFactory;
            _eventService = eventService;
            // The handler stays attached for the lifetime of the event service subscription;
            // nothing in this class detaches it.
            _eventService.EventReceived += OnEventReceived;
            _namespaceService = namespaceService;
        }

        private void SetCanceled()
        {
            _taskResultHandler.CancelTasks();
        }

        private void OnEventReceived(object sender, EventReceivedArgs e)
        {
            var runtimeEvent = e.Event;
            // The key must match the one built in WaitForEvent. For example, GroupId 3 with
            // EventId 7 gives "3:7".
            _taskResultHandler.SetResult(runtimeEvent.EventModel.GroupId + ":" + runtimeEvent.EventModel.EventId, runtimeEvent);
        }

        private List<ModelValue> CreateModelValuesFromParameters(
            IReadOnlyList<EventParameter> parameterDefinitions, IReadOnlyList<ModelValue> parameters, string eventName)
        {
            // The count is checked first so that indexing both lists by the same index below stays
            // in range.
            if (parameterDefinitions.Count != parameters.Count)
            {
                var message = CreateInvalidParameterCountMessage(eventName, parameterDefinitions);
                throw new ScriptExecutionException(message);
            }

            var eventParameters = new List<ModelValue>();
            for (var index = 0; index < parameterDefinitions.Count; index++)
            {
                var eventParameter = parameterDefinitions[index];
                var suppliedParameter = parameters[index];

                // Each supplied value is copied into a new value of the defined type. An
                // InvalidCastException from this assignment is reported with the parameter's index
                // and name.
                var parameterModelValue = CreateModelValueByEventParameter(eventParameter);
                try
                {
                    parameterModelValue.Value = suppliedParameter.Value;
                }
                catch (InvalidCastException ex)
                {
                    var message = CreateInvalidArgumentMessage(eventName, eventParameter, index, parameterDefinitions);
                    throw new ScriptExecutionException(message, ex);
                }

                eventParameters.Add(parameterModelValue);
            }

            return eventParameters;
        }

        private static string CreateInvalidParameterCountMessage(string eventName,
            IReadOnlyList<EventParameter> parameterDefinitions)
        {
            return $"Invalid parameter count. Event '{eventName}' takes {parameterDefinitions.Count} parameters.";
        }

        private static string CreateInvalidArgumentMessage(string eventName, EventParameter eventParameter,
            int parameterIndex, IEnumerable<EventParameter> parameterDefinitions)
        {
            // The message lists every parameter's type id, followed by the one the failing
            // parameter needed.
            var types = parameterDefinitions.Select(GetTypeIdFromDefinition).ToList();
            var message =
                $"Event '{eventName}' ({string.Join(", ", types)}) has some invalid arguments. " +
                $"Parameter {parameterIndex} '{eventParameter.Name}' must be from type '{GetTypeIdFromDefinition(eventParameter)}' ";

            return message;
        }

        private ModelValue CreateModelValueByEventParameter(EventParameter definition)
        {
            var typeId = GetTypeIdFromDefinition(definition);
            // The factory takes the type id as an int, so the enum is cast back.
            var parameterModelValue = _modelValueFactory.CreateByTypeId((int) typeId);
            return parameterModelValue;
        }

        private static GtfTypeId GetTypeIdFromDefinition(EventParameter definition)
        {
            // The definition's numeric type id is read as a GtfTypeId.
            return (GtfTypeId) definition.Type.Id;
        }

        public async Task FireEvent(QualifiedIdentifier name, params ModelValue[] parameters)
        {
            var eventModel = ResolveEvent(name);

            var eventDefinitionParameters = eventModel.Parameters;
            // Every exception from conversion or from the service is rewrapped as
            // ScriptExecutionException with the same message. Errors from ResolveEvent above are
            // thrown as they are.
            try
            {
                var eventParameters = CreateModelValuesFromParameters(eventDefinitionParameters, parameters, name.ItemName);
                await _eventService.FireEvent(eventModel, eventParameters);
            }
            catch (Exception ex)
            {
                throw new ScriptExecutionException(ex.Message, ex);
            }
        }

        public async Task<IRuntimeEvent> WaitForEvent(QualifiedIdentifier name)
        {
            var eventModel = ResolveEvent(name);
            if (eventModel == null)
            {
                throw new ScriptExecutionException($"Event '{name.ItemName}' not found.");
            }

            _scriptLogger.LogInfo($"Wait for event '{name.ItemName}'");

            // This is the same "GroupId:EventId" format used in OnEventReceived, so a received
            // event with matching ids completes this wait. Apart from the handler's cancellation,
            // nothing here stops the wait.
            var taskCompletionSource =
                _taskResultHandler.CreateTaskCompletionSource(eventModel.GroupId + ":" + eventModel.EventId);
            var runtimeEvent = await taskCompletionSource.Task;
            return runtimeEvent;
        }

        private Monitor.Model.Event.Event ResolveEvent(QualifiedIdentifier qualifiedIdentifier)
        {
            try
            {
                var ns = _namespaceService.FindNamespace(qualifiedIdentifier.NamespacePath);
                if (ns == null)
                {
                    throw new ScriptExecutionException("Namespace '" + string.Join(":", qualifiedIdentifier.NamespacePath) +
                                                       "' not found.");
                }

                // Name is matched first and namespace id second. Two events with the same name and
                // namespace id make SingleOrDefault throw InvalidOperationException, which is not
                // one of the exceptions rewrapped below.
                var eventModel = _modelService.Model.Events.Where(item => item.Name.Equals(qualifiedIdentifier.ItemName))
                    .SingleOrDefault(item => item.NamespaceId.Equals(ns.Id));
                if (eventModel == null)
                {
                    throw new ScriptExecutionException($"Event '{qualifiedIdentifier.ItemName}' not found.");
                }

                return eventModel;
            }
            catch (ModelNotLoadedException ex)
            {
                // A ModelNotLoadedException raised during lookup is turned into the script-facing
                // exception type, keeping its message.
                throw new ScriptExecutionException(ex.Message, ex);
            }
        }

        public Task SubscribeEventGroup(int groupNumber)
        {
            // The group number is passed straight to the event service.
            return _eventService.SubscribeEventGroup(groupNumber);
        }

        public Task UnsubscribeEventGroup(int groupNumber)
        {
            return _eventService.UnsubscribeEventGroup(groupNumber);
        }
    }
}
