/*
 * Request message with export number 33. It carries a byte RequestId and the string ItemId of the
 * list whose length is asked for.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    [MessageExport(33)]
    public class ListLengthRequest : IRequest
    {
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        [SerializableProperty(2)]
        public string ItemId { get; set; }
    }
}
