/*
 * Exported through MEF as a dockable component factory, it lets the docking host create event
 * panels. The importing constructor receives the model service, the event selector, the
 * displayed-event view model factory and the persistent watchlist controller and keeps them. It
 * also sets the panel title from resources and the content id base from the constant. Each
 * CreateComponent call builds a new EventComponentViewModel that shares these same service
 * instances, so all event panels work against the same model, selector and watchlist.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Ui.Components.Events.ViewModels;
using Jaldanex.Guide.Monitor.Ui.Docking;
using Jaldanex.Guide.Monitor.Ui.Watchlist;

namespace Jaldanex.Guide.Monitor.Ui.Components.Events
{
    [Export(typeof(IDockableComponentFactory))]
    internal class DockableEventViewModelFactory : IDockableComponentFactory
    {
#region Constants
        /// <summary>
        /// Identifier used both as ContentIdBase and as the content id handed to every created
        /// panel.
        /// </summary>
        internal const string EVENT_CONTENT_ID = "event_content_id";
#endregion
#region Data
        private readonly IModelService _modelService;
        private readonly IDisplayedEventViewModelFactory _displayedEventViewModelFactory;
        private readonly IPersistentWatchlistController _persistentWatchlistController;
        private readonly IEventSelector _eventSelector;
#endregion
#region Structors
        /// <summary>
        /// MEF resolves all four services when it constructs the factory.
        /// </summary>
        [ImportingConstructor]
        public DockableEventViewModelFactory(IModelService modelService, 
            IEventSelector eventSelector,
            IDisplayedEventViewModelFactory displayedEventViewModelFactory,
            IPersistentWatchlistController persistentWatchlistController)
        {
            _modelService = modelService;
            _eventSelector = eventSelector;
            _displayedEventViewModelFactory = displayedEventViewModelFactory;
            _persistentWatchlistController = persistentWatchlistController;

            Title = Resources.EventViewTitle;
            // Title and ContentIdBase are fixed here and never change afterwards.
            ContentIdBase = EVENT_CONTENT_ID;
        }
#endregion
#region Properties
        public string ContentIdBase { get; private set; }

        public string Title { get; private set; }
#endregion
#region Methods
        /// <summary>
        /// Returns a new panel on every call, so two calls give two independent view models.
        /// </summary>
        public IDockableComponentViewModel CreateComponent()
        {
            // Passes the constant rather than ContentIdBase. Both hold the same value, because the
            // constructor assigns the constant to ContentIdBase.
            return new EventComponentViewModel(_modelService, _eventSelector, _displayedEventViewModelFactory, _persistentWatchlistController, EVENT_CONTENT_ID);
        }
#endregion
    }
}
