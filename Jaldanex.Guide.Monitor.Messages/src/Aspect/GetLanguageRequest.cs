/*
 * Request message with export number 83. Its only payload is a byte RequestId, so it asks its
 * question without parameters.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Aspect
{
    [MessageExport(83)]
    public class GetLanguageRequest : IRequest
    {
        [SerializableProperty(1)]
        public byte RequestId { get; set; }
    }
}
