using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    /// <summary>
    ///     Requests the internal id of a type based on its external (application) id.
    /// </summary>
    [MessageExport(23)]
    public class TypeIdRequest : IRequest
    {
        /// <summary>
        ///     Gets or sets the request's id.
        /// </summary>
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        /// <summary>
        ///     Gets or sets the type's id.
        /// </summary>
        [SerializableProperty(2)]
        public uint ItemId { get; set; }
    }
}
