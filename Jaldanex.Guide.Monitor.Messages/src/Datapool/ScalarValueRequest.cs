/*
 * Request message with export number 29. It asks for a single datapool value by string
 * DatapoolItemId and carries a uint TypeId next to the byte RequestId.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    [MessageExport(29)]
    public class ScalarValueRequest : IRequest
    {
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        [SerializableProperty(2)]
        public string DatapoolItemId { get; set; }

        [SerializableProperty(3)]
        public uint TypeId { get; set; }
    }
}
