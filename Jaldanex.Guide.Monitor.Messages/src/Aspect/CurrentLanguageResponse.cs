/*
 * Response message with export number 85. It carries a byte RequestId, so its value is limited to
 * 0–255, and the current language as a string LanguageId.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Aspect
{
    [MessageExport(85)]
    public class CurrentLanguageResponse : IResponse
    {
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        [SerializableProperty(2)]
        public string LanguageId { get; set; }
    }
}
