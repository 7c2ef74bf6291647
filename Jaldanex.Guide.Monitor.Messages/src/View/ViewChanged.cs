using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.View
{
    /// <summary>
    ///     Changes the currently active view.
    /// </summary>
    [MessageExport(81)]
    public class ViewChanged : IMessage
    {
        /// <summary>
        ///     Gets or sets the displays id.
        /// </summary>
        [SerializableProperty(1)]
        public uint DisplayId { get; set; }

        /// <summary>
        ///     Gets or sets the views id.
        /// </summary>
        [SerializableProperty(2)]
        public uint ViewId { get; set; }
    }
}
