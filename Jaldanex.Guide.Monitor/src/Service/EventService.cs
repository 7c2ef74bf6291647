using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Connection;
using Jaldanex.Guide.Monitor.Messages.Events;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Model.Event;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Utilities;
using log4net;

namespace Jaldanex.Guide.Monitor.Service
{
	[Export(typeof(IEventService))]
	internal class EventService : IEventService
	{
		private static readonly ILog Logger = LogManager.GetLogger(typeof(EventService));

		private const string UNKNOWN_EVENT_NAME = "Unknown";

		private readonly IConnectionService _connectionService;
		private readonly ILoggerService _loggerService;
		private readonly IModelService _modelService;
		private readonly Utilities.IModelValueConverter _modelValueConverter;

		public event System.EventHandler<EventReceivedArgs> EventReceived;

		private static SubscribeEventGroups SubscribeModelEventsMessage =>
			new SubscribeEventGroups
			{
				Subscribe = true,
				GroupIds = EventGroups.DefaultEvents.ToList(),
			};

		private SubscribeEventGroups SubscribeUserDefinedGroupsMessage
		{
			get
			{
				IEnumerable<uint> userDefinedGroupIds = _modelService.Model.Events
					.Where(@event => @event.GroupId >= 65536u)
					.Select(@event => @event.GroupId)
					.Distinct();

				return new SubscribeEventGroups
				{
					Subscribe = true,
					GroupIds = userDefinedGroupIds.ToList(),
				};
			}
		}

		[ImportingConstructor]
		public EventService(IConnectionService connectionService, ILoggerService loggerService,
			IModelService modelService, Utilities.IModelValueConverter modelValueConverter)
		{
			_connectionService = connectionService;
			_loggerService = loggerService;
			_modelService = modelService;

			RegisterForEvents();

			_connectionService.Connected += OnConnected;
			_connectionService.Disconnected += OnDisconnect;
			_modelValueConverter = modelValueConverter;
		}

		public Task FireEvent(Event @event, IReadOnlyList<ModelValue> parameters)
		{
			var parameterValues = parameters
				.Select(_modelValueConverter.ToGtfValue)
				.ToList();

			var message = new Messages.Events.FireEvent
			{
				EventId = @event.EventId,
				GroupId = @event.GroupId,
				Parameters = parameterValues,
			};

			Logger.Debug("Sending event: " + @event.Name);
			return _connectionService.SendAsync(message);
		}

		private async void OnConnected(object sender, System.EventArgs e)
		{
			try
			{
				await RegisterForEventsAsync();
			}
			catch (System.Exception exception)
			{
				_loggerService.LogError(this, exception.Message);
			}
		}

		private void OnDisconnect(object sender, System.EventArgs e)
		{
			_connectionService.MessageReceived -= OnReceivedMessage;
		}

		private void OnReceivedMessage(object sender, MessageReceivedEventArgs e)
		{
			var receivedEventMessage = e.Message as Messages.Events.FireEvent;
			if (receivedEventMessage != null)
			{
				var parameterValues = receivedEventMessage.Parameters.Select(x =>
					_modelValueConverter.ToModelValue(x)).ToList();

				Event matchingEvent = GetMatchingEvent(receivedEventMessage);
				string eventLogString = matchingEvent.Name;
				if (parameterValues.Count > 0)
				{
					eventLogString += " : [ " +
						string.Join(", ", parameterValues.Select(x => x.Value)) + " ]";
				}

				_loggerService.LogInfo(this, string.Format(Resources.Event_Fired, eventLogString));
				RaiseEventReceived(matchingEvent, parameterValues);
			}
		}

		/// <summary>
		/// Creates a <see cref="RuntimeEvent"/> of the received <see cref="Event"/> and raises
		/// the EventReceived event.
		/// </summary>
		/// <param name="eventReceived">Event that has been fired and received.</param>
		/// <param name="parameterValues">Corresponding values of the event's parameters, received
		/// together with the event.</param>
		private void RaiseEventReceived(Event eventReceived, IReadOnlyList<ModelValue> parameterValues)
		{
			var runtimeEvent = new RuntimeEvent(eventReceived, parameterValues);

			EventReceived.Raise(this, new EventReceivedArgs(runtimeEvent));
		}

		/// <summary>
		/// This mehtod returns the event with the same ID as the received event. Since there is
		/// no need for registration of the application, we receive an event with ID and values when an
		/// event is fired, but no matching event info. Therefore, a matching event ID and group ID will be searched in the
		/// set of events in the model, and then the event matching the IDs will be returned. A 'dummy' event
		/// is returned if no such event exists, if several events match, or if the parameter count differs.
		/// A warning will be logged if multiple events are found or the parameter count differs.
		/// </summary>
		/// <param name="receivedEventMessage">The fired event, with ID and parameter values</param>
		/// <returns>The event with the matching ID, or a dummy event with the given ID and no parameters.</returns>
		private Event GetMatchingEvent(Messages.Events.FireEvent receivedEventMessage)
		{
			// create a dummy loggedEvent, as described above, in case no match is found
			var loggedEvent = new Event(receivedEventMessage.EventId)
			{
				GroupId = receivedEventMessage.GroupId,
				Name = UNKNOWN_EVENT_NAME,
				Parameters = new List<EventParameter>(),
			};

			var matchingEvents = _modelService.Model.Events
				.Where(eventInfo => eventInfo.EventId.Equals(receivedEventMessage.EventId) && eventInfo.GroupId.Equals(receivedEventMessage.GroupId))
				.ToList();

			if (ListUtils.IsEmpty(matchingEvents))
			{
				return loggedEvent;
			}
			if (matchingEvents.Count > 1)
			{
				_loggerService.LogWarning(this,
					string.Format("Multiple events found with same Event ID {0} and Group ID {1}", receivedEventMessage.EventId, receivedEventMessage.GroupId));
				return loggedEvent;
			}
			if (matchingEvents.First().Parameters.Count != receivedEventMessage.Parameters.Count)
			{
				_loggerService.LogWarning(this,
					string.Format("Parameters doesn't match between fired and received event for Event ID {0}", receivedEventMessage.EventId));
				return loggedEvent;
			}
			loggedEvent = matchingEvents.First();

			return loggedEvent;
		}

		private async void RegisterForEvents()
		{
			if (_connectionService.IsConnected)
			{
				await RegisterForEventsAsync();
			}
		}

		private async Task RegisterForEventsAsync()
		{
			_connectionService.MessageReceived += OnReceivedMessage;

			await SubscribeDefaultEventGroups();
		}

		private async Task SubscribeDefaultEventGroups()
		{
			await _connectionService.SendAsync(SubscribeModelEventsMessage);

			await _connectionService.SendAsync(SubscribeUserDefinedGroupsMessage);
		}

		public async Task SubscribeEventGroup(int groupNumber)
		{
			IEnumerable<uint> groupIds = new[] { (uint)groupNumber };

			var message = new SubscribeEventGroups
			{
				Subscribe = true,
				GroupIds = groupIds.ToList(),
			};

			await _connectionService.SendAsync(message);
		}

		public async Task UnsubscribeEventGroup(int groupNumber)
		{
			IEnumerable<uint> groupIds = new[] { (uint)groupNumber };

			var message = new SubscribeEventGroups
			{
				Subscribe = false,
				GroupIds = groupIds.ToList(),
			};

			await _connectionService.SendAsync(message);
		}
	}
}
