/*
 * Gtf type name strings for a handful of value kinds, for example "int32_t" for 32-bit signed
 * integers and "dp_id" for datapool ids.
 */
namespace Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues
{
    internal static class GtfTypeExportNames
    {
        internal const string GTF_BOOL = "bool";
        internal const string GTF_INT32 = "int32_t";
        internal const string GTF_UINT32 = "uint32_t";
        internal const string GTF_SINGLE = "float";
        internal const string GTF_DOUBLE = "double";
        internal const string GTF_STRING = "string";
        internal const string GTF_DATAPOOL_ID = "dp_id";
        internal const string GTF_COLOR = "color";
    }
}
