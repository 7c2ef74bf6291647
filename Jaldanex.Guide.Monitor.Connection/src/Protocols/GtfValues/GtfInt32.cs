/*
 * Holds a signed 32-bit integer. It is exported as IGtfValue with its GTF type name and the Int32
 * type id as metadata for lookup by either key.
 */
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues
{
    /// <summary>
    ///     GTF signed 32-bit integer value.
    /// </summary>
    [Export(typeof(IGtfValue))]
    [ExportMetadata(nameof(IGtfValueMetadata.GtfTypeName), GtfTypeExportNames.GTF_INT32)]
    [ExportMetadata(nameof(IGtfValueMetadata.GtfTypeId), GtfTypeId.Int32)]
    public class GtfInt32 : IGtfValue
    {
        /// <summary>
        /// MEF uses this constructor, and Value stays 0.
        /// </summary>
        public GtfInt32()
        {
        }

        public GtfInt32(int value)
        {
            Value = value;
        }

        public int Value { get; }
    }
}
