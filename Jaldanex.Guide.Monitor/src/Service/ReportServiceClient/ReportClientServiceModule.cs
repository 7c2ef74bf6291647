/*
 * Ties the report service client's lifetime to the main connection. At start-up it subscribes to
 * the connection service's Connected and Disconnected events, connects the report client
 * asynchronously on the first and disconnects it on the second.
 */
using System;
using System.ComponentModel.Composition;

using Prism.Mef.Modularity;

using Jaldanex.Guide.Module;

namespace Jaldanex.Guide.Monitor.Service.ReportServiceClient
{
    /// <summary>
    /// Module responsible for connecting to ReportService
    /// </summary>
    [ModuleExport(typeof(ReportClientServiceModule))]
    public class ReportClientServiceModule : GuideModule
    {
        private readonly IConnectionService _connectionService;
        private readonly IReportServiceClient _reportServiceClient;

        [ImportingConstructor]
        public ReportClientServiceModule(
            IApplicationLifecycleManager lifeCycleManager,
            IConnectionService connectionService,
            IReportServiceClient reportServiceClient)
            : base(lifeCycleManager)
        {
            _connectionService = connectionService;
            _reportServiceClient = reportServiceClient;
        }

        public override void StartingUp(string[] args)
        {
            _connectionService.Connected += OnConnected;
            _connectionService.Disconnected += OnDisconnected;
        }

        /// <summary>
        /// Event handlers must return void, so the awaited connection runs without the event raiser
        /// waiting for it to finish.
        /// </summary>
        private async void OnConnected(object sender, EventArgs e)
        {
            await _reportServiceClient.ConnectAsync();
        }

        private void OnDisconnected(object sender, EventArgs e)
        {
            _reportServiceClient.Disconnect();
        }
    }
}
