/*
 * Response message with export number 86. It carries a byte RequestId and the current skin as a
 * string SkinId, in the same layout as the language response.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Aspect
{
    [MessageExport(86)]
    public class CurrentSkinResponse : IResponse
    {
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        [SerializableProperty(2)]
        public string SkinId { get; set; }
    }
}
