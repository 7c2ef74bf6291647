/*
 * Holds a double. It is exported as IGtfValue with its GTF type name and the Double type id as
 * metadata, so it can be looked up by either key.
 */
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues
{
    /// <summary>
    ///     GTF double-precision floating point value.
    /// </summary>
    [Export(typeof(IGtfValue))]
    [ExportMetadata(nameof(IGtfValueMetadata.GtfTypeName), GtfTypeExportNames.GTF_DOUBLE)]
    [ExportMetadata(nameof(IGtfValueMetadata.GtfTypeId), GtfTypeId.Double)]
    public class GtfDouble : IGtfValue
    {
        /// <summary>
        /// MEF uses this constructor, and Value stays 0.0.
        /// </summary>
        public GtfDouble()
        {
        }

        public GtfDouble(double value)
        {
            Value = value;
        }

        public double Value { get; }
    }
}
