using System;
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Model.Event;
using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Service
{
    /// <summary>
    /// Interface for firing an event or subscribe to event groups.
    /// 
    /// This service contains the communication to the GTF API for events. 
    /// </summary>
    public interface IEventService
    {
        /// <summary>
        /// Fires the event to the GTF. Exception Thrwon if the event doesn't exits or if the event is not global.
        /// </summary>
        /// <param name="event"><see cref="Event"/> to trigger</param>
        /// <param name="parameters">[Optional] parameter for the <see cref="Event"/>.</param>
        Task FireEvent(Event @event, System.Collections.Generic.IReadOnlyList<ModelValue> parameters);

        /// <summary>
        /// Is called if client receives an event message. Valid only if subscribed for the groupnumber.
        /// </summary>
        event EventHandler<EventReceivedArgs> EventReceived;

        /// <summary>
        /// Send the message to subscribe events of one group to the server. Exception if the event group doesn't exists.
        /// </summary>
        /// <param name="groupNumber">Group number of the event to subscribe</param>
        Task SubscribeEventGroup(int groupNumber);

        /// <summary>
        /// Send the message to unsubscribe events of one group to the server. Events of this group will not be recieved anymore. Not subscribed group doesn't throw an exception.
        /// </summary>
        /// <param name="groupNumber">Group number of the event to unsubscribe</param>
        Task UnsubscribeEventGroup(int groupNumber);
    }
}
