/*
 * Request message with export number 2. It carries only a byte RequestId.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages
{
    [MessageExport(2)]
    public class ListGtfModels : IRequest
    {
        [SerializableProperty(1)]
        public byte RequestId { get; set; }
    }
}
