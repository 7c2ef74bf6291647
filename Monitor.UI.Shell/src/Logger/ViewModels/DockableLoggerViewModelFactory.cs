/*
 * Supplies the logger as a dockable component through MEF. The importing constructor receives four
 * services and takes the title from resources. CreateComponent then builds a new
 * LoggerComponentViewModel on each call, passing it those same service instances.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Ui.Dialogs;
using Jaldanex.Guide.Monitor.Ui.Docking;
using Jaldanex.Guide.Monitor.Ui.Logger.Models;
using Jaldanex.Guide.Monitor.Ui.Logger.Utilities;
using Jaldanex.Guide.Monitor.Ui.Logger.ViewModels;

namespace Jaldanex.Guide.Monitor.Ui.Logger.ViewModels
{
    /// <summary>
    /// Generates shortcut to logger.
    /// </summary>
    [Export(typeof(IDockableComponentFactory))]
    public class DockableLoggerViewModelFactory : IDockableComponentFactory
    {
        private readonly ILoggerService _loggerService;
        private readonly IUiDispatcher _uiDispatcher;
        private readonly ICollectionSynchronizer _collectionSynchronizer;
        private readonly IClipboardHelper _clipboardHelper;

        /// <summary>
        /// MEF supplies each parameter from an exported part. The parameter order here differs from
        /// the argument order used in CreateComponent, where the clipboard helper comes second.
        /// </summary>
        [ImportingConstructor]
        public DockableLoggerViewModelFactory(ILoggerService loggerService,
            IClipboardHelper clipboardHelper,
            IUiDispatcher uiDispatcher, 
            ICollectionSynchronizer collectionSynchronizer)
        {
            _loggerService = loggerService;
            _uiDispatcher = uiDispatcher;
            _collectionSynchronizer = collectionSynchronizer;
            _clipboardHelper = clipboardHelper;
            Title = Resources.LoggerViewTitle;
            // Fixed base for the content id of components this factory creates.
            ContentIdBase = "logger_content_id";
        }

        public string ContentIdBase { get; private set; }
        public string Title { get; private set; }

        public IDockableComponentViewModel CreateComponent()
        {
            // Every call returns a fresh view model, but all of them share the four injected
            // services.
            return new LoggerComponentViewModel(_loggerService, _clipboardHelper, _uiDispatcher, _collectionSynchronizer);
        }
    }
}
