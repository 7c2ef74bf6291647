/*
 * Request message with export number 39. It writes one IGtfValue into a list named by string
 * ItemId at a uint Index, tagged with a byte RequestId.
 */
using System;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;
using Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    [MessageExport(39)]
    public class WriteListItem : IRequest
    {
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        [SerializableProperty(2)]
        public String ItemId { get; set; }

        /// <summary>
        /// It has the same four fields as InsertListItem and differs only in its export number, 39
        /// instead of 41.
        /// </summary>
        [SerializableProperty(3)]
        public uint Index { get; set; }

        [SerializableProperty(4)]
        public IGtfValue Value { get; set; }
    }
}
