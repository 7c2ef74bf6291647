using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    /// <summary>
    ///     Requests the external (application) id of a datapool item to be mapped into the monitors internal id.
    /// </summary>
    [MessageExport(26)]
    public class MappedIdRequest : IRequest
    {
        /// <summary>
        ///     Gets or sets the request's id.
        /// </summary>
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        /// <summary>
        ///     Gets or sets the item's id to be mapped.
        /// </summary>
        [SerializableProperty(2)]
        public uint ItemId { get; set; }
    }
}
