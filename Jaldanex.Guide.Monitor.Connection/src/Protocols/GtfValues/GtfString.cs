/*
 * Holds a string. It is exported as IGtfValue with its GTF type name and the String type id as
 * metadata for lookup by either key.
 */
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues
{
    /// <summary>
    ///     GTF string value.
    /// </summary>
    [Export(typeof(IGtfValue))]
    [ExportMetadata(nameof(IGtfValueMetadata.GtfTypeName), GtfTypeExportNames.GTF_STRING)]
    [ExportMetadata(nameof(IGtfValueMetadata.GtfTypeId), GtfTypeId.String)]
    public class GtfString : IGtfValue
    {
        /// <summary>
        /// MEF uses this constructor, and Value stays null.
        /// </summary>
        public GtfString()
        {
        }

        public GtfString(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
