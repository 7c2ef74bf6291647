/*
 * Decodes one report-service message from a reader. A leading raw byte selects the message type,
 * and that type decides which further fields are read. Error, warning and info messages carry
 * component, file name, a 32-bit position, text and a 64-bit element id, read in that fixed order.
 * A signal carries one byte that is only logged, and a ping carries nothing. Unknown type bytes
 * are logged as errors and returned with only MessageType set, without reading further bytes.
 */
using System.ComponentModel.Composition;

using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Messages;

using log4net;

namespace Jaldanex.Guide.Monitor.Service.ReportServiceClient
{
    [Export(typeof(IReportMessageDecoder))]
    class ReportMessageDecoder : IReportMessageDecoder
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ReportMessageDecoder));

        public ReportServiceMessage DecodeMessage(IGtfReader reader)
        {
            var reportServiceMessage = new ReportServiceMessage();
            // The cast does no validation: any byte becomes a MessageType, and values without a
            // named case reach the default branch.
            reportServiceMessage.MessageType = (MessageType)reader.ReadRawByte();
            switch (reportServiceMessage.MessageType)
            {
                case MessageType.Error:
                case MessageType.Warning:
                case MessageType.Info:
                    reportServiceMessage.Component = reader.ReadTfString();
                    reportServiceMessage.FileName = reader.ReadTfString();
                    reportServiceMessage.Position = reader.ReadRawInt32();
                    reportServiceMessage.Message = reader.ReadTfString();
                    reportServiceMessage.ElementId = reader.ReadRawInt64();
                    Logger.Debug(string.Format("Message received ({0:G}): {1}", reportServiceMessage.MessageType, reportServiceMessage.Message));
                    break;
                case MessageType.Signal:
                    // The byte must be read even though it is not stored, so that the next message
                    // starts at the right position.
                    var signal = reader.ReadRawByte();
                    Logger.Debug(string.Format("signal received: {0}", signal));
                    break;
                case MessageType.Ping:
                    Logger.Debug("ping received");
                    break;
                default:
                    // The D format prints the numeric value, which is all an unnamed enum value
                    // can show.
                    Logger.Error(string.Format("Message received ({0:D})", reportServiceMessage.MessageType));
                    break;
            }

            return reportServiceMessage;
        }
    }
}
