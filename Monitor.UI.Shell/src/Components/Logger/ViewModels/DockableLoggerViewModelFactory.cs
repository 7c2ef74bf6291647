/*
 * Builds logger dock panels on demand. The constructor receives services through MEF and stores
 * them, and each CreateComponent call assembles a new LoggerComponentViewModel from them. The log
 * queue and timer scheduler come from ExportFactory and are created per call, while the logger,
 * trace, clipboard, dispatcher, category and date-time services are passed as the same stored
 * instances to every panel. Title and ContentIdBase describe the panel to the docking host.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Service.TraceService;
using Jaldanex.Guide.Monitor.Ui.Components.Logger.LoggerCategoryProvider;
using Jaldanex.Guide.Monitor.Ui.Components.Logger.Utilities;
using Jaldanex.Guide.Monitor.Ui.Components.Logger.ViewModels;
using Jaldanex.Guide.Monitor.Ui.Docking;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.ViewModels
{
    [Export(typeof(IDockableComponentFactory))]
    internal class DockableLoggerViewModelFactory : IDockableComponentFactory
    {
        private readonly ILoggerService _loggerService;
        private readonly ITraceService _traceService;
        private readonly IUiDispatcher _uiDispatcher;
        /// <summary>
        /// These are stored as factories rather than instances because each created component asks
        /// them for its own export.
        /// </summary>
        private readonly ExportFactory<ITimerScheduler> _timerSchedulerFactory;
        private readonly IClipboardHelper _clipboardHelper;
        private readonly ILoggerCategoryProvider _loggerCategoryProvider;
        private readonly IDateTimeProvider _dateTimeProvider;
        private readonly ExportFactory<ILogQueue<ILogEntryViewModel>> _logQueueFactory;

        [ImportingConstructor]
        public DockableLoggerViewModelFactory(ILoggerService loggerService,
            ExportFactory<ILogQueue<ILogEntryViewModel>> logQueueFactory,
            ITraceService traceService, ISettingsService settingsService,
            IClipboardHelper clipboardHelper, IUiDispatcher uiDispatcher,
            ExportFactory<ITimerScheduler> timerSchedulerFactoryFactory,
            ICollectionSynchronizer collectionSynchronizer,
            ILoggerCategoryProvider loggerCategoryProvider, IDateTimeProvider dateTimeProvider)
        {
            _loggerService = loggerService;
            _traceService = traceService;
            _uiDispatcher = uiDispatcher;
            _timerSchedulerFactory = timerSchedulerFactoryFactory;
            _clipboardHelper = clipboardHelper;
            _logQueueFactory = logQueueFactory;
            Title = Resources.LoggerViewTitle;
            ContentIdBase = "logger_content_id";
            _loggerCategoryProvider = loggerCategoryProvider;
            _dateTimeProvider = dateTimeProvider;
        }

        public string ContentIdBase { get; private set; }

        public string Title { get; private set; }

        public IDockableComponentViewModel CreateComponent()
        {
            // Each call requests a new export from the log-queue and timer-scheduler factories and
            // passes only their Value to the component. Because LogQueueImpl is NonShared, two
            // logger panels do not share buffered entries.
            return new LoggerComponentViewModel(_loggerService, _logQueueFactory.CreateExport().Value, _traceService,
                _clipboardHelper, _uiDispatcher, _timerSchedulerFactory.CreateExport().Value, _loggerCategoryProvider, _dateTimeProvider);
        }
    }
}
