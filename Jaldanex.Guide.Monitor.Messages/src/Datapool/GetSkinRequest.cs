/*
 * Declares the request message exported under id 84; its only serialized field is the request id.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    [MessageExport(84)]
    public class GetSkinRequest : IRequest
    {
        [SerializableProperty(1)]
        public byte RequestId { get; set; }
    }
}
