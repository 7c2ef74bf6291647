/*
 * Request message with export number 32. It names a list by its numeric ItemId and carries no
 * index or count.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;
using Jaldanex.Guide.Monitor.Connection.Protocols;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    [MessageExport(32)]
    public class ClearList : IRequest
    {
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        [SerializableProperty(2)]
        public uint ItemId { get; set; }

    }
}
