/*
 * Holds a float. It is exported as IGtfValue with its GTF type name and the type id named Float,
 * not Single, as metadata.
 */
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues
{
    /// <summary>
    ///     GTF single-precision floating point value.
    /// </summary>
    [Export(typeof(IGtfValue))]
    [ExportMetadata(nameof(IGtfValueMetadata.GtfTypeName), GtfTypeExportNames.GTF_SINGLE)]
    [ExportMetadata(nameof(IGtfValueMetadata.GtfTypeId), GtfTypeId.Float)]
    public class GtfSingle : IGtfValue
    {
        /// <summary>
        /// MEF uses this constructor, and Value stays 0.
        /// </summary>
        public GtfSingle()
        {
        }

        public GtfSingle(float value)
        {
            Value = value;
        }

        public float Value { get; }
    }
}
