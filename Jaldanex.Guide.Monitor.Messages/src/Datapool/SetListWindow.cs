using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    /// <summary>
    ///     Sets the window parameters for a ListModel item.
    /// </summary>
    [MessageExport(35)]
    public class SetListWindow : IRequest
    {
        /// <summary>
        ///     Gets or sets the request's id.
        /// </summary>
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        /// <summary>
        ///     Gets or sets the ListModel item's id whose list window is to be changed.
        /// </summary>
        [SerializableProperty(2)]
        public uint ItemId { get; set; }

        /// <summary>
        ///     Gets or sets the list window id.
        /// </summary>
        [SerializableProperty(3)]
        public byte WindowsId { get; set; }

        /// <summary>
        ///     Gets or sets the index of the window's first item.
        /// </summary>
        [SerializableProperty(4)]
        public uint WindowOffset { get; set; }

        /// <summary>
        ///     Gets or sets the window's size.
        /// </summary>
        [SerializableProperty(5)]
        public uint WindowSize { get; set; }
    }
}
