using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    /// <summary>
    ///     Assigns the value of one item to another one.
    /// </summary>
    [MessageExport(42)]
    public class Assignment : IRequest
    {
        /// <summary>
        ///     Gets or sets the request's id.
        /// </summary>
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        /// <summary>
        ///     Gets or sets the id of the assignment's destination's id.
        /// </summary>
        [SerializableProperty(2)]
        public uint Destination { get; set; }

        /// <summary>
        ///     Gets or sets the id of the assignment's source's id.
        /// </summary>
        [SerializableProperty(3)]
        public uint Source { get; set; }
    }
}
