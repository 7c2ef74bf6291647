/*
 * Response message with export number 34. It returns a byte RequestId, a 16-bit ErrorCode and the
 * list Length as a uint.
 */
using System;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    [MessageExport(34)]
    public class ListLengthResponse : IResponse
    {
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        [SerializableProperty(2)]
        public UInt16 ErrorCode { get; set; }

        /// <summary>
        /// Length is unsigned 32-bit, so it ranges from 0 to 4294967295.
        /// </summary>
        [SerializableProperty(3)]
        public uint Length  { get; set; }
    }
}
