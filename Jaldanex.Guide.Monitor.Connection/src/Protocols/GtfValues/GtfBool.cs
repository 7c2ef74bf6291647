/*
 * Holds a boolean value. Its MEF export carries the GTF type name and type id as metadata, so the
 * value class can be found by either.
 */
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues
{
    /// <summary>
    ///     GTF boolean value.
    /// </summary>
    [Export(typeof(IGtfValue))]
    [ExportMetadata(nameof(IGtfValueMetadata.GtfTypeName), GtfTypeExportNames.GTF_BOOL)]
    [ExportMetadata(nameof(IGtfValueMetadata.GtfTypeId), GtfTypeId.Bool)]
    public class GtfBool : IGtfValue
    {
        /// <summary>
        /// MEF creates the export with this constructor, and Value stays false.
        /// </summary>
        public GtfBool()
        {
        }

        public GtfBool(bool value)
        {
            Value = value;
        }

        public bool Value { get; }
    }
}
