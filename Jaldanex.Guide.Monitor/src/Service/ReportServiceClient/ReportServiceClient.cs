/*
 * Connects to the report service through the injected client and streams its messages to
 * listeners. ConnectAsync initializes and connects the client, sends a handshake naming the
 * service, and reads an Int32 reply; it then starts a background receiver on a fresh cancellation
 * token. The receiver decodes messages until it is cancelled or the stream ends. It answers Ping
 * with a Pong byte, logs error, warning and info messages at the matching severity, and raises
 * MessageReceived for every decoded message. Disconnect cancels the current token and disconnects
 * the client.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Jaldanex.Guide.ExceptionHandler;
using Jaldanex.Guide.Monitor.Connection;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Utilities;
using log4net;

namespace Jaldanex.Guide.Monitor.Service.ReportServiceClient
{
    [Export(typeof(IReportServiceClient))]
    public class ReportServiceClient : IReportServiceClient
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ReportServiceClient));

        /// <summary>
        /// Sent in the handshake with a trailing null character appended.
        /// </summary>
        private static readonly string ReportServiceId = "gtf::service::report";

        /// <summary>
        /// Only these three types are logged; Ping, Pong, Unknown and Signal messages are still
        /// raised as events but not logged.
        /// </summary>
        private static readonly Dictionary<MessageType, Severity> ReportSeverities = new Dictionary<MessageType, Severity>
        {
            { MessageType.Error, Severity.Error },
            { MessageType.Warning, Severity.Warning },
            { MessageType.Info, Severity.Info }
        };

        private readonly IConnectionService _connectionService;

        private readonly IBinaryFormatProvider _binaryFormatProvider;

        private readonly IClient _client;

        private readonly IExceptionHandler _exceptionHandler;

        /// <summary>
        /// Replaced on each successful connect; Disconnect cancels whichever source is current.
        /// </summary>
        private CancellationTokenSource _tokenSource;

        private ILoggerService _loggerService;

        private IReportMessageDecoder _messageDecoder;

        public event EventHandler<ReportServiceMessageArg> MessageReceived;

        [ImportingConstructor]
        public ReportServiceClient(
            IConnectionService connectionService,
            IClient client,
            IBinaryFormatProvider binaryFormatProvider,
            IExceptionHandler exceptionHandler,
            IReportMessageDecoder reportMessageDecoder,
            ILoggerService loggerService)
        {
            _connectionService = connectionService;
            _client = client;
            _messageDecoder = reportMessageDecoder;
            _loggerService = loggerService;
            _binaryFormatProvider = binaryFormatProvider;
            _exceptionHandler = exceptionHandler;

            // Created here so that Disconnect has a source to cancel even if ConnectAsync never
            // succeeded.
            _tokenSource = new CancellationTokenSource();
        }

        public async Task<bool> ConnectAsync()
        {
            try
            {
                _client.Initialize();
                var host = new ConnectionHost
                {
                    Name = _connectionService.HostName,
                    PortNumber = _connectionService.Port
                };

                await _client.ConnectAsync(host);

                using (var writer = _binaryFormatProvider.GetWriter(_client.GetStream()))
                using (var reader = _binaryFormatProvider.GetReader(_client.GetStream()))
                {
                    // The 20-character service id plus the null gives 21 UTF-8 bytes, so 21 is
                    // written as the length prefix before the bytes.
                    var bytes = Encoding.UTF8.GetBytes(ReportServiceId + "\0");
                    writer.Write(bytes.Length);
                    writer.Write(bytes);

                    // The handshake reply is read but its value is not checked.
                    reader.ReadRawInt32();
                }
            }
            catch (Exception e)
            {
                // Any failure during initialize, connect or handshake is reported and yields
                // false, and the receiver is not started.
                _exceptionHandler.Report(e);
                return false;
            }

            // A new source is needed because one cancelled by an earlier Disconnect would stop the
            // new receiver at once.
            _tokenSource = new CancellationTokenSource();
            StartReceiver();
            return true;
        }

        public void Disconnect()
        {
            _tokenSource.Cancel();
            _client.Disconnect();
        }

        private void StartReceiver()
        {
            var token = _tokenSource.Token;
            // The returned task is not kept; the token passed here only prevents the task from
            // starting if it is already cancelled.
            Task.Factory.StartNew(() => ReceiveMessages(token), token);
        }

        private void ReceiveMessages(CancellationToken token)
        {
            using (var binaryWriter = _binaryFormatProvider.GetWriter(_client.GetStream()))
            using (var binaryReader = _binaryFormatProvider.GetReader(_client.GetStream()))
            {
                // Cancellation is only checked between messages, not while a decode is in
                // progress.
                while (!token.IsCancellationRequested)
                {
                    try
                    {
                        var message = _messageDecoder.DecodeMessage(binaryReader);
                        // A Ping is answered with the single byte 1 and then continues through
                        // logging and the event like any other message.
                        if (message.MessageType == MessageType.Ping)
                        {
                            binaryWriter.Write((byte)MessageType.Pong);
                        }
                        if (ReportSeverities.TryGetValue(message.MessageType, out var severity))
                        {
                            _loggerService.LogMessage(this, message.Message, severity);
                        }
                        MessageReceived.Raise(this, new ReportServiceMessageArg(message));
                    }
                    catch (EndOfStreamException)
                    {
                        // End of stream means the remote side closed, so the whole connection is
                        // torn down and the loop ends without an exception.
                        _connectionService.Disconnect();
                        break;
                    }
                    catch (Exception e)
                    {
                        // Any other failure is printed and rethrown, which ends the loop and
                        // faults the receiver task.
                        Console.WriteLine(e);
                        throw;
                    }
                }
            }
            // If the loop ended because of cancellation, this throws with the same token so the
            // task ends as cancelled rather than completed.
            token.ThrowIfCancellationRequested();
        }
    }

    /// <summary>
    /// Filled in by the report message decoder; MessageType drives the Pong reply and the severity
    /// lookup.
    /// </summary>
    public class ReportServiceMessage
    {
        public string Component { get; set; }
        public long ElementId { get; set; }
        public string FileName { get; set; }
        public string Message { get; set; }
        public MessageType MessageType { get; set; }
        public int Position { get; set; }
    }

    public class ReportServiceMessageArg : EventArgs
    {
        public ReportServiceMessage Message { get; private set; }

        public ReportServiceMessageArg(ReportServiceMessage message)
        {
            Message = message;
        }
    }
}
