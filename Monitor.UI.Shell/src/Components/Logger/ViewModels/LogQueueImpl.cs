/*
 * Binds LogQueue to ILogEntryViewModel so MEF can export it. The NonShared policy gives every
 * import or ExportFactory request its own queue and ring collection. All constructor arguments go
 * straight to the base class.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Ui.Components.Logger.Utilities;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.ViewModels
{
    [Export(typeof(ILogQueue<ILogEntryViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class LogQueueImpl : LogQueue<ILogEntryViewModel>
    {
        [ImportingConstructor]
        public LogQueueImpl(ICollectionSynchronizer collectionSynchronizer,
            ITimerScheduler queueScheduler, IRingCollectionFactory ringCollectionFactory, IUiDispatcher uiDispatcher,
            ISettingsService settingsService) : base(collectionSynchronizer, queueScheduler, ringCollectionFactory, uiDispatcher, settingsService)
        {
        }
    }
}
