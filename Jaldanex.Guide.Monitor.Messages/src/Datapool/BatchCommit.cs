using System.Collections.Generic;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    /// <summary>
    ///     Commits changes in a batch of items.
    /// </summary>
    [MessageExport(20)]
    public class BatchCommit : IRequest
    {
        /// <summary>
        ///     Gets or sets the request's id.
        /// </summary>
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        /// <summary>
        ///     Gets or sets the list of items' ids to be committed.
        /// </summary>
        [SerializableArrayProperty(2, typeof(uint))]
        public List<uint> Items { get; set; }
    }
}
