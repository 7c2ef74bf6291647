using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Service.Datapool;
using Jaldanex.Guide.Monitor.Ui.Docking;
using Jaldanex.Guide.Monitor.Ui.Persistency;
using Jaldanex.Guide.Monitor.Ui.Utilities;
using Jaldanex.Guide.Ui;
using Jaldanex.Guide.Ui.Controls;
using Jaldanex.Guide.Utilities;

using Prism.Commands;
using Prism.Mvvm;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;

namespace Jaldanex.Guide.Monitor.Ui.DatapoolItems.ViewModels
{
    /// <summary>
    /// The datapool view model.
    /// NOTE: This datapool could be a local datapool or a remote datapool. The name datapool is a 'historical' one.
    /// </summary>
    public class DatapoolComponentViewModel : BindableBase, IDatapoolComponentViewModel, IDisposable, IPersistency
    {
        private readonly IDisplayedDatapoolItemViewModelFactory _datapoolItemViewModelFactory;
        private readonly IDatapoolModel _datapoolModel;
        private readonly DelegateCommand _removeAllDisplayedDatapoolItemsCommand;

        private ObservableCollection<IDisplayedDatapoolItemViewModel> _internalDisplayedDatapoolItems;
        private DatapoolItem _selecteDatapoolItem;
        private IEnumerable<DatapoolItem> _availableDatapoolItems;
        private string _filterText;

        #region Properties

        /// <summary>
        /// Gets the displayed event items.
        /// </summary>
        public ReadOnlyObservableCollection<IDisplayedDatapoolItemViewModel> DisplayedDatapoolItems { get; private set; }

        /// <summary>
        /// Gets the available event items.
        /// </summary>
        public IEnumerable<DatapoolItem> AvailableDatapoolItems
        {
            get
            {
                return _availableDatapoolItems;
            }
            private set
            {
                SetProperty(ref _availableDatapoolItems, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected event.
        /// </summary>
        public DatapoolItem SelectedDatapoolItem
        {
            get
            {
                return _selecteDatapoolItem;
            }
            set
            {
                SetProperty(ref _selecteDatapoolItem, value);
            }
        }

        /// <summary>
        /// Gets or sets the filter text.
        /// </summary>
        public string FilterText
        {
            get
            {
                // return the values of the selected item if nothing is filtered
                var selectedItem = SelectedDatapoolItem;

                if (selectedItem == null)
                {
                    return _filterText;
                }

                return _filterText ?? (_filterText = selectedItem.Name);
            }
            set
            {
                SetProperty(ref _filterText, value);
            }
        }

        /// <summary>
        /// Gets the command add the selected datapool item.
        /// </summary>
        public ICommand AddSelectedDatapoolItemCommand { get; private set; }

        /// <summary>
        /// Gets the command to remove a displayed datapool item.
        /// </summary>
        public ICommand RemoveDisplayedDatapoolItemCommand { get; private set; }

        /// <summary>
        /// Gets the command to remove all displayed datapool items.
        /// </summary>
        public ICommand RemoveAllDisplayedDatapoolItemsCommand { get; private set; }

        #endregion Properties

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="DatapoolComponentViewModel"/> class.
        /// </summary>
        /// <param name="datapoolItemViewModelFactory">The datapool item view model factory.</param>
        /// <param name="datapoolModel">The datapool data model.</param>
        public DatapoolComponentViewModel(IDisplayedDatapoolItemViewModelFactory datapoolItemViewModelFactory, IDatapoolModel datapoolModel)
        {
            _datapoolItemViewModelFactory = datapoolItemViewModelFactory;
            _datapoolModel = datapoolModel;

            RemoveDisplayedDatapoolItemCommand = new DelegateCommand<IDisplayedDatapoolItemViewModel>(RemoveDisplayedDatapoolItem);
            AddSelectedDatapoolItemCommand = new DelegateCommand(AddSelectedDatapoolItemAsync);

            _removeAllDisplayedDatapoolItemsCommand = new DelegateCommand(RemoveAllDisplayedDatapoolItems, CanRemoveAllDisplayedDatapoolItems);
            RemoveAllDisplayedDatapoolItemsCommand = _removeAllDisplayedDatapoolItemsCommand;

            InitializeAvailabledatapoolItems();
            InitializeDisplayedDatapoolItems();
        }

        /// <summary>
        /// Initializes the available datapool items.
        /// </summary>
        private void InitializeAvailabledatapoolItems()
        {
            IEnumerable<DatapoolItem> datapoolItems = _datapoolModel.GetAllDatapoolItems();
            AvailableDatapoolItems = OrderDatapoolItemsByName(datapoolItems);
        }

        /// <summary>
        /// Initializes the displayed datapool items.
        /// </summary>
        private void InitializeDisplayedDatapoolItems()
        {
            _internalDisplayedDatapoolItems = new ObservableCollection<IDisplayedDatapoolItemViewModel>();
            DisplayedDatapoolItems = new ReadOnlyObservableCollection<IDisplayedDatapoolItemViewModel>(_internalDisplayedDatapoolItems);
        }

        /// <summary>
        /// Sorts the given items by name.
        /// </summary>
        /// <param name="items">The items to sort.</param>
        /// <returns>The sorted items.</returns>
        private IEnumerable<DatapoolItem> OrderDatapoolItemsByName(IEnumerable<DatapoolItem> items)
        {
            // NOTE: This order operation should only be necessary in design mode.
            //       In product mode CollectionViewSource has a custom sort for the DataType
            var customSort = new DefaultStringComparer(item => ((DatapoolItem)item).Name);

            if (CollectionViewSource.GetDefaultView(items) is ListCollectionView lcv)
            {
                lcv.CustomSort = customSort;
            }
            else
            {
                items = items.OrderBy(item => item.Name, DefaultStringComparer.DefaultInstance);
            }

            return items;
        }

        #endregion Construction

        #region command implementations

        private bool CanRemoveAllDisplayedDatapoolItems()
        {
            return DisplayedDatapoolItems.Count > 0;
        }

        private void RemoveAllDisplayedDatapoolItems()
        {
            StopObservingAll();
            _internalDisplayedDatapoolItems.Clear();

            _removeAllDisplayedDatapoolItemsCommand.RaiseCanExecuteChanged();
        }

        private void StopObservingAll()
        {
            foreach (var item in _internalDisplayedDatapoolItems)
            {
                item.StopObservingAsync();
            }
        }

        private void RemoveDisplayedDatapoolItem(IDisplayedDatapoolItemViewModel displayedDatapoolItem)
        {
            displayedDatapoolItem.StopObservingAsync();
            _internalDisplayedDatapoolItems.Remove(displayedDatapoolItem);

            _removeAllDisplayedDatapoolItemsCommand.RaiseCanExecuteChanged();
        }

        private async void AddSelectedDatapoolItemAsync()
        {
            await AddSelectedDatapoolItemAsyncImpl();
        }

        internal Task AddSelectedDatapoolItemAsyncImpl()
        {
            if (SelectedDatapoolItem != null)
            {
                var task = AddDatapoolItemToDisplayedItemsAsync(SelectedDatapoolItem);
                SelectedDatapoolItem = null;
                return task;
            }

            return TaskUtilities.CompletedTask;
        }

        #endregion command implementations

        private Task AddDatapoolItemToDisplayedItemsAsync(DatapoolItem item)
        {
            // NOTE: If we return the async call itself, we do not catch maybe occuring exceptions.
            var viewModel = _datapoolItemViewModelFactory.Create(item);
            _internalDisplayedDatapoolItems.Add(viewModel);

            _removeAllDisplayedDatapoolItemsCommand.RaiseCanExecuteChanged();

            return viewModel.ObserveAsync();
        }

        private bool IsItemFiltered(object item, string filterText)
        {
            if (string.IsNullOrEmpty(filterText))
            {
                return true;
            }

            var compareItem = item as DatapoolItem;

            if (compareItem == null)
            {
                return false;
            }

            return DoesFilterTextMatch(filterText, compareItem);
        }

        /// <summary>
        /// Gets the filter function to filter items depending on the current filter text.
        /// </summary>
        public FilteredComboBox.ItemFilterDelegate IsItemFilteredPredicate => IsItemFiltered;

        private bool DoesFilterTextMatch(string filterText, DatapoolItem item)
        {
            return item.Name.IndexOf(filterText, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// Displays the given datapool item.
        /// </summary>
        /// <param name="item">The datapool item to display.</param>
        public void DisplayDatapoolItem(DatapoolItem item)
        {
            AddDatapoolItemToDisplayedItemsAsync(item);
        }

        /// <summary>
        /// Gets the data type of the component view model.
        /// </summary>
        public Type DataType => DatapoolViewModelPersistency.DataType;

        /// <summary>
        /// Restores the saved state.
        /// </summary>
        /// <param name="persistencyState">The state data to be restored.</param>
        public void RestorePersistentState(object persistencyState)
        {
            DatapoolViewModelPersistency.Load(persistencyState, this);
        }

        /// <summary>
        /// Called when a new state should be created.
        /// </summary>
        /// <returns>The persistent state data created.</returns>
        public object CreatePersistentState()
        {
            return DatapoolViewModelPersistency.Save(this);
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        public void Dispose()
        {
            StopObservingAll();
        }
    }
}
