/*
 * Request message with export number 40. It carries a byte RequestId, a numeric list ItemId and
 * one IGtfValue to append.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;
using Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    [MessageExport(40)]
    public class AppendListItem : IRequest
    {
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        [SerializableProperty(2)]
        public uint ItemId { get; set; }

        /// <summary>
        /// Value is typed by the IGtfValue interface, so any value kind that implements it can be
        /// placed here.
        /// </summary>
        [SerializableProperty(3)]
        public IGtfValue Value { get; set; }
    }
}
