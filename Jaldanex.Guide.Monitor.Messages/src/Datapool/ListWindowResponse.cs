using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    /// <summary>
    ///     Answers a request for the window parameters of a ListModel item.
    /// </summary>
    [MessageExport(37)]
    public class ListWindowResponse : IResponse
    {
        /// <summary>
        ///     Gets or sets the request's id.
        /// </summary>
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        /// <summary>
        ///     Gets or sets the error code of the list window request.
        ///     Default 0 (= success)
        /// </summary>
        [SerializableProperty(2)]
        public ushort ErrorId { get; set; }

        /// <summary>
        ///     Gets or sets the index of the first window's item.
        /// </summary>
        [SerializableProperty(3)]
        public uint WindowOffset { get; set; }

        /// <summary>
        ///     Gets or sets the window's size.
        /// </summary>
        [SerializableProperty(4)]
        public uint WindowSize { get; set; }
    }
}
