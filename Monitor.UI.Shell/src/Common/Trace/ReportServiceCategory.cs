/*
 * Logger category exported through MEF as an ILoggerCategory. It matches log entries whose sender
 * service type is IReportServiceClient, and it gives them a localized name, an icon key and a sort
 * position.
 */
using System;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Monitor.Service.ReportServiceClient;
using Jaldanex.Guide.Monitor.Ui.Components.Logger.LoggerCategories;
using Jaldanex.Guide.Monitor.Ui.Components.Logger.LoggerCategoryProvider;

namespace Jaldanex.Guide.Monitor.Ui.Common.Trace
{
    /// <summary>
    /// The runtime's report messages, as the report service client logs them.
    /// </summary>
    [Export(typeof(ILoggerCategory))]
    internal class ReportServiceCategory : ILoggerCategory
    {
        public string Name => Resources.LoggerFilter_Tooltip_ReportServiceMessage;

        public string Description { get; private set; }

        public Type ServiceType => typeof(IReportServiceClient);

        public string Icon => "Icon.Code-S";

        /// <summary>
        /// Uses the trace-message order constant for its sort position.
        /// </summary>
        public int Order => LoggerCategoryOrderDefinitions.TRACEMESSAGE_ORDER;
    }
}
