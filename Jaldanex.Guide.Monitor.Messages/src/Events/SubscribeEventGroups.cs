/*
 * Message with export number 66. It carries one Subscribe flag for the whole GroupIds list, and
 * EventGroups supplies ready-made id sets such as KeyEvents.
 */
using System;
using System.Collections.Generic;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Events
{
    [MessageExport(66)]
    public class SubscribeEventGroups : IMessage
    {
        [SerializableProperty(1)]
        public Boolean Subscribe { get; set; }

        [SerializableArrayProperty(2, typeof(Int16))]
        public List<uint> GroupIds { get; set; }
    }
}
