/*
 * Response message with export number 28. It returns one datapool item's id, its IGtfValue, a
 * LinkTarget string, a 16-bit ErrorCode and a HasValueData flag.
 */
using System;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;
using Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues;

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    [MessageExport(28)]
    public class ValueResponse : IResponse
    {
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        [SerializableProperty(2)]
        public string DataPoolItemId { get; set; }

        [SerializableProperty(3)]
        public IGtfValue Value { get; set; }

        [SerializableProperty(4)]
        public string LinkTarget { get; set; }

        [SerializableProperty(5)]
        public UInt16 ErrorCode { get; set; }

        /// <summary>
        /// The flag is a field separate from Value; nothing in this class sets one from the other.
        /// </summary>
        [SerializableProperty(6)]
        public bool HasValueData { get; set; }
    }
}
