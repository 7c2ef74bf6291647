/*
 * Registers a factory that the docking system uses to build datapool panel view models. The
 * constructor takes all collaborators from composition and sets the panel title from resources and
 * the content id base. Each CreateComponent call then builds a new DatapoolComponentViewModel.
 * Every such view model shares the same collaborator instances and receives the same content id
 * base.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Service.Datapool;
using Jaldanex.Guide.Monitor.Ui.Components.Datapool.ViewModels;
using Jaldanex.Guide.Monitor.Ui.Docking;
using Jaldanex.Guide.Monitor.Ui.Watchlist;

namespace Jaldanex.Guide.Monitor.Ui.Components.Datapool.ViewModels
{
    [Export(typeof(IDockableComponentFactory))]
    internal class DockableDatapoolViewModelFactory : IDockableComponentFactory
    {
        /// <summary>
        /// Base content id for datapool panels, exposed through ContentIdBase and passed to every
        /// created panel.
        /// </summary>
        internal const string DATAPOOL_CONTENT_ID = "datapool_content_id";

        private readonly IDisplayedDatapoolItemViewModelFactory _datapoolItemViewModelFactory;
        private readonly IDatapoolModel _datapoolModel;
        private readonly IModelService _modelService;
        private readonly IPersistentWatchlistController _persistentWatchlistController;
        private readonly IDatapoolComponentItemSelector _datapoolItemSelector;
        
        public string ContentIdBase { get; private set; }
        public string Title { get; private set; }

        [ImportingConstructor]
        public DockableDatapoolViewModelFactory(IDisplayedDatapoolItemViewModelFactory datapoolItemViewModelFactory,
            IDatapoolModel datapoolModel, IModelService modelService, IPersistentWatchlistController persistentWatchlistController,
            IDatapoolComponentItemSelector datapoolItemSelector)
        {
            _datapoolItemViewModelFactory = datapoolItemViewModelFactory;
            _datapoolModel = datapoolModel;
            _modelService = modelService;
            _persistentWatchlistController = persistentWatchlistController;
            _datapoolItemSelector = datapoolItemSelector;
            Title = Resources.DatapoolViewTitle;
            ContentIdBase = DATAPOOL_CONTENT_ID;
        }

        /// <summary>
        /// Returns a new view model on every call, so each panel is distinct while still sharing
        /// one datapool model, model service, watchlist controller and item selector.
        /// </summary>
        public IDockableComponentViewModel CreateComponent()
        {
            return new DatapoolComponentViewModel(_datapoolItemViewModelFactory, _datapoolModel, _modelService, _persistentWatchlistController, _datapoolItemSelector, ContentIdBase);
        }
    }
}
