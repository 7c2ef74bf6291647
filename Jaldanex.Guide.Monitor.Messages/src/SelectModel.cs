/*
 * Message with export number 4. It names a model by its string ModelId, the same id type that
 * GtfModelsResponse lists.
 */
using System;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages
{
    [MessageExport(4)]
    public class SelectModel : IMessage
    {
        [SerializableProperty(1)]
        public String ModelId { get; set; }
    }
}
