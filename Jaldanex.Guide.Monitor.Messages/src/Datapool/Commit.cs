/*
 * Request message with export number 19. It has no payload beyond its byte RequestId.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;
using Jaldanex.Guide.Monitor.Connection.Protocols;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    [MessageExport(19)]
    public class Commit : IRequest
    {
        [SerializableProperty(1)]
        public byte RequestId { get; set; }
    }
}
