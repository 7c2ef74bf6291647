/*
 * Message with export number 161. It has no properties, so only its type carries meaning.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Tracing
{
    [MessageExport(161)]
    public class EnableTraces: IMessage
    {
    }
}
