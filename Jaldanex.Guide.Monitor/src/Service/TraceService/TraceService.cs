/*
 * Turns trace messages from the connected target into log entries and can ask the target to send
 * traces. It hooks the connection's events when it is constructed. Once EnableTraces has been
 * called, the request is sent right away if connected, and sent again on every later Connected
 * event.
 */
using System;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Module;
using Jaldanex.Guide.Monitor.Connection;
using Jaldanex.Guide.Monitor.Messages.Tracing;
using Prism.Mef.Modularity;
using static Jaldanex.Guide.Monitor.Messages.Tracing.TraceMessageExtensions;

namespace Jaldanex.Guide.Monitor.Service.TraceService
{
    [Export(typeof(ITraceService))]
    [ModuleExport(typeof(TraceService))]
    internal class TraceService : GuideModule, ITraceService
    {
        private readonly ILoggerService _loggerService;
        private readonly IConnectionService _connectionService;
        /// <summary>
        /// Once set, this stays true, so traces are requested again after each reconnect.
        /// </summary>
        private bool _tracesEnabled;

        [ImportingConstructor]
        public TraceService(IApplicationLifecycleManager lifecycleManager, 
            ILoggerService loggerService,
            IConnectionService connectionService) : base(lifecycleManager)
        {
            _loggerService = loggerService;
            _connectionService = connectionService;
            _connectionService.MessageReceived += ConnectionServiceOnMessageReceived;
            _connectionService.Connected += ConnectionServiceOnConnected;
        }

        private void ConnectionServiceOnConnected(object sender, EventArgs e)
        {
            if(_tracesEnabled == false) return;
             EnableTraces();
        }

        public void EnableTraces()
        {
            _tracesEnabled = true;
            if(_connectionService.IsConnected == false) return;
            // The send is not awaited, so this method returns before the request has gone out.
            _connectionService.SendAsync(new EnableTraces());
        }

        private void ConnectionServiceOnMessageReceived(object sender, MessageReceivedEventArgs messageReceivedEventArgs)
        {
            // Other message types on the same connection are ignored here.
            var traceMessage = messageReceivedEventArgs.Message as TraceMessage;
            if(traceMessage == null) return;
            Severity severity = FindTraceSeverity(traceMessage);
            // The trace text goes to the logger with this service as its owner.
            _loggerService.LogMessage(this, traceMessage.Data, severity);
        }

        private Severity FindTraceSeverity(TraceMessage message)
        {
            TraceSeverity traceSeverity = message.SeverityValue();
            // Notice, Debug and None are logged as Info, and Fatal as Error. Any other value
            // throws ArgumentOutOfRangeException, which propagates out of the MessageReceived
            // handler.
            switch (traceSeverity)
            {
                case TraceSeverity.Notice:
                case TraceSeverity.Info:
                case TraceSeverity.Debug:
                case TraceSeverity.None:
                    return Severity.Info;
                case TraceSeverity.Error:
                case TraceSeverity.Fatal:
                    return Severity.Error;
                case TraceSeverity.Warning:
                    return Severity.Warning;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
