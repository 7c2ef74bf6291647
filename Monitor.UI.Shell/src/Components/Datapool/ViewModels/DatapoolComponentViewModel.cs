/*
 * View model of a datapool watchlist panel. It offers every item of the loaded model as a choice,
 * sorted by name, and keeps the items the user picked as displayed view models from a factory,
 * each made to observe its item. Adding runs through the item selector and the factory, then
 * starts observation; removing stops observation first. Each add or remove refreshes the
 * can-execute state of the remove-all and export commands and raises WatchlistChanged. When the
 * model service reports an update, all displayed items are dropped and the choices reloaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Service.Datapool;
using Jaldanex.Guide.Monitor.Ui.Components.Datapool.Utilities;
using Jaldanex.Guide.Monitor.Ui.Docking;
using Jaldanex.Guide.Monitor.Ui.Persistency;
using Jaldanex.Guide.Monitor.Ui.Watchlist;
using Jaldanex.Guide.Ui;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using Prism.Commands;

namespace Jaldanex.Guide.Monitor.Ui.Components.Datapool.ViewModels
{
    internal class DatapoolComponentViewModel : ViewModel, IDatapoolComponentViewModel, IDockableComponentViewModel, IPersistency, IWatchlistPersistency
    {
        private readonly IDisplayedDatapoolItemViewModelFactory _datapoolItemViewModelFactory;
        private readonly IDatapoolModel _datapoolModel;
        private readonly IModelService _modelService;
        private readonly DelegateCommand _removeAllDisplayedDatapoolItemsCommand;
        private readonly DelegateCommand _exportAllDisplayedDatapoolItemsCommand;

        /// <summary>
        /// Mutable backing list, exposed only through the read-only DisplayedDatapoolItems wrapper,
        /// so only this class adds or removes rows.
        /// </summary>
        private ObservableCollection<IDisplayedDatapoolItemViewModel> _internalDisplayedDatapoolItems;

        private readonly string _contentId;

        private IEnumerable<DatapoolItem> _availableDatapoolItems;
        private IPersistentWatchlistController _persistencyWatchlistController;
        private readonly IDatapoolComponentItemSelector _datapoolComponentItemSelector;

        public event EventHandler WatchlistChanged;

        public ReadOnlyObservableCollection<IDisplayedDatapoolItemViewModel> DisplayedDatapoolItems { get; private set; }
        public IEnumerable<DatapoolItem> AvailableDatapoolItems
        {
            get => _availableDatapoolItems;
            private set => SetProperty(ref _availableDatapoolItems, value);
        }
        /// <summary>
        /// Filled by the view with the selected rows; RemoveSelectedItems enumerates it, so it must
        /// be non-null whenever RemoveSelected executes.
        /// </summary>
        public IList<IDisplayedDatapoolItemViewModel> SelectionSet { get; set; }
        public IAsyncCommand<object> AddDatapoolItem { get; }
        public ICommand RemoveDisplayedDatapoolItemCommand { get; }
        public ICommand RemoveAllDisplayedDatapoolItemsCommand { get; }
        public ICommand ExportAllDisplayedDatapoolItemsCommand { get; }
        public ICommand RemoveSelected { get; }

        public DatapoolComponentViewModel(IDisplayedDatapoolItemViewModelFactory datapoolItemViewModelFactory, IDatapoolModel datapoolModel, IModelService modelService, Guide.Monitor.Ui.Watchlist.IPersistentWatchlistController persistencyWatchlistController, IDatapoolComponentItemSelector datapoolComponentItemSelector, string contentId)
        {
            _persistencyWatchlistController = persistencyWatchlistController;
            _datapoolComponentItemSelector = datapoolComponentItemSelector;
            _datapoolItemViewModelFactory = datapoolItemViewModelFactory;
            _datapoolModel = datapoolModel;
            _modelService = modelService;
            _contentId = contentId;
            RemoveDisplayedDatapoolItemCommand = new DelegateCommand<IDisplayedDatapoolItemViewModel>(RemoveDisplayedDatapoolItem);
            _removeAllDisplayedDatapoolItemsCommand = new DelegateCommand(RemoveAllDisplayedDatapoolItems, CanRemoveAllDisplayedDatapoolItems);
            RemoveAllDisplayedDatapoolItemsCommand = _removeAllDisplayedDatapoolItemsCommand;
            _exportAllDisplayedDatapoolItemsCommand = new DelegateCommand(ExportWatchlistToFile, CanExport);
            ExportAllDisplayedDatapoolItemsCommand = _exportAllDisplayedDatapoolItemsCommand;
            RemoveSelected = new DelegateCommand(RemoveSelectedItems);
            // The task of this command finishes only when every chosen item has finished its
            // ObserveAsync.
            AddDatapoolItem = DelegateCommandAsync<object>.FromFunc(SelectDatapoolItemsToDisplay);

            InitializeAvailableDatapoolItems();
            InitializeDisplayedDatapoolItems();

            // Subscribed only after both collections exist, because OnModelUpdated clears
            // _internalDisplayedDatapoolItems.
            _modelService.ModelUpdated += OnModelUpdated;
        }

        /// <summary>
        /// Each row goes through RemoveDisplayedDatapoolItem, so removing three rows raises
        /// WatchlistChanged and the command updates three times.
        /// </summary>
        private void RemoveSelectedItems()
        {
            foreach (IDisplayedDatapoolItemViewModel vm in SelectionSet)
            {
                RemoveDisplayedDatapoolItem(vm);
            }
        }
        /// <summary>
        /// Opens the selector at the given anchor and adds every returned item. Items already
        /// displayed are not filtered out, so choosing one again adds a second row for it.
        /// </summary>
        private Task SelectDatapoolItemsToDisplay(object anchor)
        {
            IEnumerable<DatapoolItem> selectedDatapoolItems = _datapoolComponentItemSelector.ShowAndSelect(AvailableDatapoolItems, anchor);

            // Select is lazy; WhenAll enumerates it once, which creates, adds and starts observing
            // each row in selection order.
            return Task.WhenAll(selectedDatapoolItems.Select(AddDatapoolItemToDisplayedItemsAsync));
        }

        /// <summary>
        /// Displayed rows are stopped and cleared, raising WatchlistChanged, before the choices are
        /// reloaded from the model.
        /// </summary>
        private void OnModelUpdated(object sender, EventArgs e)
        {
            RemoveAllDisplayedDatapoolItems();
            InitializeAvailableDatapoolItems();
        }

        private void InitializeAvailableDatapoolItems()
        {
            IEnumerable<DatapoolItem> datapoolItems = _datapoolModel.GetAllDatapoolItems();
            AvailableDatapoolItems = OrderDatapoolItemsByName(datapoolItems);
        }

        private void InitializeDisplayedDatapoolItems()
        {
            _internalDisplayedDatapoolItems = new ObservableCollection<IDisplayedDatapoolItemViewModel>();
            DisplayedDatapoolItems = new ReadOnlyObservableCollection<IDisplayedDatapoolItemViewModel>(_internalDisplayedDatapoolItems);
        }

        /// <summary>
        /// If WPF provides a ListCollectionView as the default view of the sequence, the sort is
        /// set on that shared view and the sequence itself is returned unsorted. Otherwise a lazy
        /// OrderBy is returned, and it re-sorts on each enumeration.
        /// </summary>
        private IEnumerable<DatapoolItem> OrderDatapoolItemsByName(IEnumerable<DatapoolItem> items)
        {
            DefaultStringComparer comparer = new DefaultStringComparer(item => ((DatapoolItem)item).Name);

            if (CollectionViewSource.GetDefaultView(items) is ListCollectionView listCollectionView)
            {
                listCollectionView.CustomSort = comparer;
            }
            else
            {
                items = items.OrderBy(item => item.Name, DefaultStringComparer.DefaultInstance);
            }
            return items;
        }

        private bool CanRemoveAllDisplayedDatapoolItems()
        {
            return DisplayedDatapoolItems.Count > 0;
        }

        /// <summary>
        /// Observation is stopped while the rows are still in the collection. The
        /// StopObservingAsync tasks are not awaited, so unsubscription may still be running after
        /// this returns.
        /// </summary>
        private void RemoveAllDisplayedDatapoolItems()
        {
            StopObservingAll();
            _internalDisplayedDatapoolItems.Clear();
            _removeAllDisplayedDatapoolItemsCommand.RaiseCanExecuteChanged();
            _exportAllDisplayedDatapoolItemsCommand.RaiseCanExecuteChanged();
            WatchlistChanged.Raise(this, EventArgs.Empty);
        }

        private void StopObservingAll()
        {
            foreach (IDisplayedDatapoolItemViewModel displayedItem in _internalDisplayedDatapoolItems)
            {
                displayedItem.StopObservingAsync();
            }
        }

        /// <summary>
        /// The item stops observing before it leaves the collection. If it is not displayed, Remove
        /// changes nothing, but the notifications are still raised.
        /// </summary>
        private void RemoveDisplayedDatapoolItem(IDisplayedDatapoolItemViewModel displayedDatapoolItem)
        {
            displayedDatapoolItem.StopObservingAsync();
            _internalDisplayedDatapoolItems.Remove(displayedDatapoolItem);
            _removeAllDisplayedDatapoolItemsCommand.RaiseCanExecuteChanged();
            _exportAllDisplayedDatapoolItemsCommand.RaiseCanExecuteChanged();
            WatchlistChanged.Raise(this, EventArgs.Empty);
        }

        /// <summary>
        /// The row is added and the commands and watchlist are notified before observation starts.
        /// The returned ObserveAsync task completes later.
        /// </summary>
        private Task AddDatapoolItemToDisplayedItemsAsync(DatapoolItem item)
        {
            IDisplayedDatapoolItemViewModel viewModel = _datapoolItemViewModelFactory.Create(item);
            _internalDisplayedDatapoolItems.Add(viewModel);
            _removeAllDisplayedDatapoolItemsCommand.RaiseCanExecuteChanged();
            _exportAllDisplayedDatapoolItemsCommand.RaiseCanExecuteChanged();
            WatchlistChanged.Raise(this, EventArgs.Empty);
            return viewModel.ObserveAsync();
        }

        /// <summary>
        /// A null item adds no row and returns an already completed task.
        /// </summary>
        public Task DisplayDatapoolItem(DatapoolItem item)
        {
            if(item == null)
            {
                return Task.CompletedTask;
            }
           return AddDatapoolItemToDisplayedItemsAsync(item);
        }
        /// <summary>
        /// Passes a default file name, the dialog title, this view model and the content id to the
        /// watchlist controller, which handles the export from there.
        /// </summary>
        public void ExportWatchlistToFile()
        {
            _persistencyWatchlistController.ExportDisplayedItemsToFile("DatapoolItems.xml",
                        Guide.Monitor.Properties.Resources.ExportDatapoolWatchlistFileDialogTitle, this, _contentId);
        }

        /// <summary>
        /// Export is enabled only while at least one row is displayed.
        /// </summary>
        public bool CanExport()
        {
            return !DisplayedDatapoolItems.IsEmpty<IDisplayedDatapoolItemViewModel> ();
        }

        public Type DataType => DatapoolViewModelPersistency.DataType;

        /// <summary>
        /// Loading is handed to DatapoolViewModelPersistency, which gets this instance and the
        /// watchlist controller.
        /// </summary>
        public void RestorePersistentState(object persistencyState)
        {
            DatapoolViewModelPersistency.Load(persistencyState, this, _persistencyWatchlistController);
        }

        public object CreatePersistentState()
        {
           return DatapoolViewModelPersistency.Save(this);
        }

        /// <summary>
        /// Unhooks the model-service event so that event no longer references this instance, then
        /// stops observation of every row. The rows remain in the collection.
        /// </summary>
        public void Dispose()
        {
            _modelService.ModelUpdated -= OnModelUpdated;
            StopObservingAll();
        }
    }
}
