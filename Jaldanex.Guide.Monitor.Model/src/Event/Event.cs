using System.Collections.Generic;

namespace Jaldanex.Guide.Monitor.Model.Event
{
    /// <summary>
    /// Represents an event used in Guide applications.
    /// </summary>
    public class Event
    {
        /// <summary>
        /// Constructor for the Event class.
        /// </summary>
        /// <param name="eventId">Identifier of the event.</param>
        public Event(uint eventId)
        {
            EventId = eventId;
            NamespaceId = null;
        }

        /// <summary>
        /// Constructor for the Event class.
        /// </summary>
        /// <param name="eventId">Identifier of the event.</param>
        /// <param name="namespaceId">Identifier of event's namespace.</param>
        public Event(uint eventId, string namespaceId)
        {
            EventId = eventId;
            NamespaceId = namespaceId;
        }

        /// <summary>
        /// Gets the event identifier.
        /// </summary>
        public uint EventId { get; private set; }

        /// <summary>
        /// Gets or sets the name of the event.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the group identifier paired with the event.
        /// </summary>
        public uint GroupId { get; set; }

        /// <summary>
        /// Gets the identifier of the event's namespace.
        /// </summary>
        public string NamespaceId { get; }

        /// <summary>
        /// Gets or sets the collection of event parameters.
        /// </summary>
        public IReadOnlyList<EventParameter> Parameters { get; set; }

        /// <summary>
        /// Returns the name of this <see cref="Event"/> as a string.
        /// </summary>
        /// <returns>The name of this <see cref="Event"/>.</returns>
        public override string ToString()
        {
            return Name;
        }
    }
}
