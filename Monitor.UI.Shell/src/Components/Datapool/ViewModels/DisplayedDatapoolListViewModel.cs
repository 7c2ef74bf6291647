/*
 * Displayed row for a datapool item that holds a list. It keeps one ListValueViewModel per list
 * entry and reads, writes, inserts, clones and removes entries through the
 * ListDatapoolItemObservable. ObserveAsync subscribes this instance and requests a value. When the
 * observable reports a ModelUnknownValue, UpdateValueViewModels fetches the list length, adds or
 * trims entry view models to match, and marks every entry dirty. Edits reported by an entry are
 * written back at that entry's index. ValueViewModels is guarded by a lock registered with WPF, so
 * it can change off the UI thread.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Service.Datapool;
using Jaldanex.Guide.Monitor.Service.Datapool.Observables;
using Jaldanex.Guide.Monitor.Ui.Components.Datapool.Utilities;
using Jaldanex.Guide.Monitor.Ui.Components.Namespace.ViewModels;
using Jaldanex.Guide.Monitor.Ui.Values.ViewModels;
using Jaldanex.Guide.Monitor.Utilities;
using Prism.Commands;
using Prism.Mvvm;

namespace Jaldanex.Guide.Monitor.Ui.Components.Datapool.ViewModels
{
    internal class DisplayedDatapoolListViewModel : BindableBase, IDisplayedDatapoolItemViewModel, IDatapoolItemObserver
    {

        public ObservableCollection<ListValueViewModel> ValueViewModels { get; private set; }
        public ListDatapoolItemObservable ListDatapoolItemObservable { get; private set; }
        public string DatapoolItemName => ListDatapoolItemObservable.Item.Name;
        public INamespaceViewModel Namespace { get; }

        public string DatapoolId => ListDatapoolItemObservable.Item.InternalItemId;

        public bool IsLinked { get; }
        private ISourceIndicatorViewModel _iconViewModel;
        public ISourceIndicatorViewModel SourceIndicatorViewModel
        {
            get { return _iconViewModel; }
            private set { SetProperty(ref _iconViewModel, value); }
        }

        public DpItemMode ItemMode { get; private set; }

        public IValueViewModel ValueViewModel { get; private set; }

        private readonly IValueViewModelFactory _valueViewModelFactory;
        private readonly IModelValueFactory _modelValueFactory;

        public DisplayedDatapoolListViewModel(ListDatapoolItemObservable observable, INamespaceViewModel namespaceViewModel, 
            ISourceIndicatorViewModel sourceIndicatorViewModel, IValueViewModelFactory valueViewModelFactory, 
            IModelValueFactory modelValueFactory)
        {
            _valueViewModelFactory = valueViewModelFactory;
            _modelValueFactory = modelValueFactory;
            Namespace = namespaceViewModel;
            SourceIndicatorViewModel = sourceIndicatorViewModel;
            AddItemAfterCommand = new DelegateCommand<uint?>(AddItemAfter);
            CloneItemFromCommand = new DelegateCommand<uint?>(CloneItemFrom);
            RemoveItemAtCommand = new DelegateCommand<uint?>(RemoveItemAt);
            UpdateValueViewModelsCommand = new DelegateCommand(UpdateValueViewModels);
            ListDatapoolItemObservable = observable;
            IsLinked = ListDatapoolItemObservable.Item.IsLinked();
            ItemMode = ListDatapoolItemObservable.Item.ItemMode;
            ValueViewModels = new ObservableCollection<ListValueViewModel>();
            // WPF bindings take this same lock when they read the collection, and the changes in
            // UpdateValueViewModels and StopObservingAsync happen under it.
            BindingOperations.EnableCollectionSynchronization(ValueViewModels, _valueViewModelsLock);
        }

        public ICommand AddItemAfterCommand { get; private set; }
        public ICommand CloneItemFromCommand { get; private set; }
        public ICommand RemoveItemAtCommand { get; private set; }
        public ICommand UpdateValueViewModelsCommand { get; private set; }

        /// <summary>
        /// Only asks the observable to remove the entry; ValueViewModels is changed only by
        /// UpdateValueViewModels and StopObservingAsync.
        /// </summary>
        private async void RemoveItemAt(uint? index)
        {
            if (!index.HasValue)
            {
                return; //We do not remove items if the index is unspecific
            }
            await ListDatapoolItemObservable.RemoveItemFrom(index.Value);
        }

        /// <summary>
        /// Inserts the copy right after its source. For example, cloning index 2 builds a view
        /// model for index 3, copies the value of ValueViewModels[2] into it and inserts that value
        /// at 3. ElementAt throws if the index is past the end of ValueViewModels.
        /// </summary>
        private async void CloneItemFrom(uint? index)
        {
            if (!index.HasValue)
            {
                return; //We do not clone items if the index is unspecific
            }

            uint insertIndex = index.Value + 1;

            ListValueViewModel sourceListValueViewModel = ValueViewModels.ElementAt((int) index.Value);
            ListValueViewModel cloneViewModel = CreateListItemValueViewModelWithModelValue(insertIndex);
            // Left clean so it is not marked for rereading, the way RefreshView marks entries,
            // while it carries the value to insert.
            cloneViewModel.IsDirty = false;
            cloneViewModel.ValueViewModel.Value = sourceListValueViewModel.ValueViewModel.Value;
            await InsertItemTo(cloneViewModel, insertIndex);
        }

        /// <summary>
        /// With no index, or with no entries yet, the insert goes to position 0. Otherwise it goes
        /// after the given index, so index 4 gives position 5. The inserted value is a new
        /// ModelValue of the list's base type.
        /// </summary>
        private async void AddItemAfter(uint? index)
        {
            uint insertIndex = 0;
            if (index.HasValue && ValueViewModels.Count > 0)
            {
                insertIndex = index.Value + 1;
            }
            var valueViewModel = CreateListItemValueViewModelWithModelValue(insertIndex);
            valueViewModel.IsDirty = false;
            await InsertItemTo(valueViewModel, insertIndex);
        }

        /// <summary>
        /// Inserts the value of the given view model into the monitored list.
        /// </summary>
        /// <param name="valueViewModel"> The ListValueViewModel holding the value to insert</param>
        /// <param name="index"> The index of the list entry </param>
        private async Task InsertItemTo(ListValueViewModel valueViewModel, uint index)
        {
            await ListDatapoolItemObservable.AddItemTo(index, valueViewModel.ValueViewModel.Value);
        }
        /// <summary>
        /// Event handler for entry edits, so it is async void; it writes the edited value at the
        /// index the entry reports.
        /// </summary>
        protected async void OnListValueViewModelUpdated(object sender, ListValueViewModelUpdatedArgs args)
        {
            await WriteListItemValueAsyncImpl(args.Index, args.Value);
        }

        internal Task WriteListItemValueAsyncImpl(uint index, ModelValue value)
        {
            return ListDatapoolItemObservable.WriteValueTo(index, value);
        }

        /// <summary>
        /// Any value other than a ModelUnknownValue is ignored here; only that kind starts a resync
        /// of the entries.
        /// </summary>
        public void OnValueChanged(IDatapoolItemObservable source, ModelValue value)
        {
            if (!(value is ModelUnknownValue))
            {
                return;
            }

            UpdateValueViewModels();
        }

        private object _valueViewModelsLock = new object();
        /// <summary>
        /// The length is awaited outside the lock, since a lock block cannot contain await. The
        /// reconciliation then runs under the lock. For example, length 5 with 3 entries adds
        /// entries for indexes 3 and 4, and length 2 with 5 entries removes indexes 4, 3 and 2.
        /// </summary>
        private async void UpdateValueViewModels()
        {
            var length = await ListDatapoolItemObservable.GetListLength();
            lock (_valueViewModelsLock)
            {
                if (length > ValueViewModels.Count)
                {
                    // creating new view models for new entries of list
                    for (int i = ValueViewModels.Count; i < length; i++)
                    {
                        // The index equals the list position, because entries are kept in list
                        // order and added only at the end.
                        ListValueViewModel newViewModel = CreateListItemValueViewModelWithModelValue((uint)i);
                        ValueViewModels.Add(newViewModel);
                    }
                }
                else if (length < ValueViewModels.Count)
                {
                    // remove redundant items
                    for (int i = ValueViewModels.Count - 1; i > (int)(length - 1); i--)
                    {
                        // Removal runs from the end so lower indexes do not shift. For length 0
                        // the bound is -1, so every entry goes. Unhooking the accessor and handler
                        // stops a dropped entry from reading or writing the list.
                        ValueViewModels[i].ValueAccessor = null;
                        ValueViewModels[i].ListValueViewModelUpdated -= OnListValueViewModelUpdated;
                        ValueViewModels.RemoveAt(i);
                    }
                }
                RefreshView();
            }
        }

        /// <summary>
        /// Causes every ListItemValueViewModel to read it's current value and refresh the provided ValueViewModel.
        /// This ensures that every item of the list is shown up-to-date.
        /// </summary>
        private void RefreshView()
        {
            // Enumerates a snapshot, so setting IsDirty cannot break the loop if the collection
            // changes. The ListLength notification makes bindings reread the observable's length.
            var valueViewModelsSafeCopy = ValueViewModels.ToList();
            foreach (ListValueViewModel valueVM in valueViewModelsSafeCopy)
            {
                valueVM.IsDirty = true;
            }
            OnPropertyChanged(() => ListLength);
        }

        /// <summary>
        /// Given to each entry as its ValueAccessor, so an entry reads its own value by index.
        /// </summary>
        private async Task<ModelValue> ReadValueForItem(uint index)
        {
            ModelValue value = await ListDatapoolItemObservable.ReadValue(index);
            return value;
        }

        public uint ListLength => ListDatapoolItemObservable.ListLength;

        /// <summary>
        /// Builds an entry for an index, seeded with a fresh value of the list's base type and
        /// hooked to write edits back and read its value by index. Any caller that keeps the entry
        /// must later detach both hooks, as UpdateValueViewModels and StopObservingAsync do.
        /// </summary>
        private ListValueViewModel CreateListItemValueViewModelWithModelValue(uint index)
        {
            // the item caches the type so we shouldn't have to access the value directly
            ModelValue modelValue = _modelValueFactory.CreateByTypeId(ListDatapoolItemObservable.Item.ValueType.BaseType);
            ListValueViewModel listValueVM = _valueViewModelFactory.CreateListValueViewModelWithModelValue(modelValue, index);
            listValueVM.ListValueViewModelUpdated += OnListValueViewModelUpdated;
            listValueVM.ValueAccessor = ReadValueForItem;
            return listValueVM;
        }

        /// <summary>
        /// Subscribes before requesting a value, so this observer is already registered when the
        /// request is made.
        /// </summary>
        public async Task ObserveAsync()
        {
            await ListDatapoolItemObservable.Subscribe(this);
            await ListDatapoolItemObservable.RequestValue();
        }

        /// <summary>
        /// Detaches and clears all entries under the lock, then returns the unsubscribe task.
        /// Entries are rebuilt only by a later UpdateValueViewModels.
        /// </summary>
        public Task StopObservingAsync()
        {
            lock (_valueViewModelsLock)
            {
                foreach (ListValueViewModel valueViewModel in ValueViewModels)
                {
                    valueViewModel.ValueAccessor = null;
                    valueViewModel.ListValueViewModelUpdated -= OnListValueViewModelUpdated;
                }
                ValueViewModels.Clear();
            }

            return ListDatapoolItemObservable.Unsubscribe(this);
        }
    }
}
