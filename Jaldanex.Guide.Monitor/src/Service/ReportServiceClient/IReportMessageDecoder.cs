/*
 * Declares decoding of one ReportServiceMessage from a GTF reader.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;

namespace Jaldanex.Guide.Monitor.Service.ReportServiceClient
{
    public interface IReportMessageDecoder
    {
        ReportServiceMessage DecodeMessage(IGtfReader reader);
    }
}
