/*
 * Message with export number 65. It raises event EventId within group GroupId and carries a list
 * of IGtfValue parameters.
 */
using System.Collections.Generic;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;
using Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues;

namespace Jaldanex.Guide.Monitor.Messages.Events
{
    [MessageExport(65)]
    public class FireEvent : IMessage
    {
        [SerializableProperty(1)]
        public uint GroupId { get; set; }

        [SerializableProperty(2)]
        public uint EventId { get; set; }

        /// <summary>
        /// The array attribute gets typeof(byte) here, while SubscribeEventGroups uses Int16 and
        /// ObserveItems uses Int32.
        /// </summary>
        [SerializableArrayProperty(3, typeof(byte))]
        public List<IGtfValue> Parameters { get; set; }
    }
}
