using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    /// <summary>
    ///     Marks an item as read.
    /// </summary>
    [MessageExport(25)]
    public class MarkAsRead : IRequest
    {
        /// <summary>
        ///     Gets or sets the request's id.
        /// </summary>
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        /// <summary>
        ///     Gets or sets the id of the item to be read.
        /// </summary>
        [SerializableProperty(2)]
        public uint ItemId { get; set; }
    }
}
