/*
 * Holds a datapool item id as a string. It is exported as IGtfValue with its type name and the
 * DpId type id, so it can be looked up by either key.
 */
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues
{
    /// <summary>
    ///     GTF datapool item id value.
    /// </summary>
    [Export(typeof(IGtfValue))]
    [ExportMetadata(nameof(IGtfValueMetadata.GtfTypeName), GtfTypeExportNames.GTF_DATAPOOL_ID)]
    [ExportMetadata(nameof(IGtfValueMetadata.GtfTypeId), GtfTypeId.DpId)]
    public class GtfDatapoolId : IGtfValue
    {
        /// <summary>
        /// MEF uses this constructor, and Value stays null.
        /// </summary>
        public GtfDatapoolId()
        {
        }

        public GtfDatapoolId(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
