/*
 * Request message with export number 31. It names a list by string ItemId and adds a starting uint
 * Index and a uint Count.
 */
using System;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    [MessageExport(31)]
    public class RemoveListItem : IRequest
    {
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        [SerializableProperty(2)]
        public string ItemId { get; set; }

        [SerializableProperty(3)]
        public uint Index { get; set; }

        /// <summary>
        /// Index and Count are both unsigned, so neither can be negative.
        /// </summary>
        [SerializableProperty(4)]
        public uint Count { get; set; }
    }
}
