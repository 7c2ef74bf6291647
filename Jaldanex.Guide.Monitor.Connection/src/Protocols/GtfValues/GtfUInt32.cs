/*
 * Holds an unsigned 32-bit integer. It is exported as IGtfValue with its GTF type name and the
 * UInt32 type id as metadata for lookup by either key.
 */
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues
{
    /// <summary>
    ///     GTF unsigned 32-bit integer value.
    /// </summary>
    [Export(typeof(IGtfValue))]
    [ExportMetadata(nameof(IGtfValueMetadata.GtfTypeName), GtfTypeExportNames.GTF_UINT32)]
    [ExportMetadata(nameof(IGtfValueMetadata.GtfTypeId), GtfTypeId.UInt32)]
    public class GtfUInt32 : IGtfValue
    {
        /// <summary>
        /// MEF uses this constructor, and Value stays 0.
        /// </summary>
        public GtfUInt32()
        {
        }

        public GtfUInt32(uint value)
        {
            Value = value;
        }

        public uint Value { get; }
    }
}
