/*
 * Message with export id 22 carrying a flag and a 16-bit context id, serialized as properties 1
 * and 2.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    [MessageExport(22)]
    public class EnableContextUpdates : IMessage
    {
        [SerializableProperty(1)]
        public bool Enable { get; set; }

        /// <summary>
        /// A ushort limits ids to 0 through 65535.
        /// </summary>
        [SerializableProperty(2)]
        public ushort ContextId { get; set; }
    }
}
