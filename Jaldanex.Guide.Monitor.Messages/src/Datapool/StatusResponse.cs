/*
 * Response message with export number 17. It carries a byte RequestId and a 16-bit Response code,
 * with values from 0 to 65535, and no other data.
 */
using System;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;
using Jaldanex.Guide.Monitor.Connection.Protocols;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    [MessageExport(17)]
    public class StatusResponse : IResponse
    {
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        [SerializableProperty(2)]
        public UInt16 Response { get; set; }
    }
}
