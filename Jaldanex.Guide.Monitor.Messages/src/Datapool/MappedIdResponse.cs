using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    /// <summary>
    ///     Answers a request to map the external (application) id of a datapool item into the monitors internal id.
    /// </summary>
    [MessageExport(27)]
    public class MappedIdResponse : IResponse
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
        ///     Gets or sets the internal id of the datapool's item.
        /// </summary>
        [SerializableProperty(3)]
        public uint InternalId { get; set; }
    }
}
