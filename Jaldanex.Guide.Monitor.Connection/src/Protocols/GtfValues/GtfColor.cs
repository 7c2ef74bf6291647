/*
 * Holds a Color. It is exported through MEF as IGtfValue with its GTF type name and the Color type
 * id as metadata.
 */
using System.ComponentModel.Composition;
using System.Windows.Media;

namespace Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues
{
    /// <summary>
    ///     GTF ARGB colour value.
    /// </summary>
    [Export(typeof(IGtfValue))]
    [ExportMetadata(nameof(IGtfValueMetadata.GtfTypeName), GtfTypeExportNames.GTF_COLOR)]
    [ExportMetadata(nameof(IGtfValueMetadata.GtfTypeId), GtfTypeId.Color)]
    public class GtfColor : IGtfValue
    {
        /// <summary>
        /// MEF uses this constructor, and Value stays default(Color).
        /// </summary>
        public GtfColor()
        {
        }

        public GtfColor(Color value)
        {
            Value = value;
        }

        public Color Value { get; }
    }
}
