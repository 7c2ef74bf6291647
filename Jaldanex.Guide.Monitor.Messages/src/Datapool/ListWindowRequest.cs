using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    /// <summary>
    ///     Requests the window parameters for a ListModel item.
    /// </summary>
    [MessageExport(36)]
    public class ListWindowRequest : IRequest
    {
        /// <summary>
        ///     Gets or sets the request's id.
        /// </summary>
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        /// <summary>
        ///     Gets or sets the ListModel item's id that the list window's parameters will be requested from.
        /// </summary>
        [SerializableProperty(2)]
        public uint ItemId { get; set; }

        /// <summary>
        ///     Gets or sets the list window's id.
        /// </summary>
        [SerializableProperty(3)]
        public byte WindowId { get; set; }
    }
}
