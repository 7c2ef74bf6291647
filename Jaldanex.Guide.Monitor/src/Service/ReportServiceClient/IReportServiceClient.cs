/*
 * Declares a report service client that connects asynchronously, returns success as a bool, raises
 * MessageReceived for incoming messages, and disconnects.
 */
using System;
using System.Threading.Tasks;

namespace Jaldanex.Guide.Monitor.Service.ReportServiceClient
{
    public interface IReportServiceClient
    {
        event EventHandler<ReportServiceMessageArg> MessageReceived;
        Task<bool> ConnectAsync();
        void Disconnect();
    }
}
