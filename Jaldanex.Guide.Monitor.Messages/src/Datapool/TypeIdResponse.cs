using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    /// <summary>
    ///     Answers a request for the internal id of a type based on its external (application) id.
    /// </summary>
    [MessageExport(24)]
    public class TypeIdResponse : IResponse
    {
        /// <summary>
        ///     Gets or sets the request's id.
        /// </summary>
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        /// <summary>
        ///     Gets or sets the error code.
        /// </summary>
        [SerializableProperty(2)]
        public ushort ErrorCode { get; set; }

        /// <summary>
        ///     Gets or sets the requested type's id.
        /// </summary>
        [SerializableProperty(3)]
        public uint TypeId { get; set; }
    }
}
