using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Service.Datapool;
using Jaldanex.Guide.Monitor.Service.Datapool.Observables;
using Jaldanex.Guide.Monitor.Ui.DatapoolItems.Utilities;
using Jaldanex.Guide.Monitor.Ui.Values.ViewModels;
using Jaldanex.Guide.Monitor.Utilities;
using Prism.Commands;
using Prism.Mvvm;

namespace Jaldanex.Guide.Monitor.Ui.DatapoolItems.ViewModels
{
    /// <summary>
    ///     View model representing a displayed datapool item of type list.
    /// </summary>
    public class DisplayedDatapoolListViewModel : BindableBase, IDisplayedDatapoolItemViewModel, IDatapoolItemObserver
    {
        private readonly IModelValueFactory _modelValueFactory;
        private readonly IValueViewModelFactory _valueViewModelFactory;
        private object _valueViewModelsLock = new object();

        /// <summary>
        ///     Initializes a new instance of the <see cref="DisplayedDatapoolListViewModel" /> class.
        ///     Depends on <see cref="IModelValueFactory" /> and <see cref="IValueViewModelFactory" />.
        /// </summary>
        public DisplayedDatapoolListViewModel(
            ListDatapoolItemObservable observable,
            IValueViewModelFactory valueViewModelFactory,
            IModelValueFactory modelValueFactory
        )
        {
            _valueViewModelFactory = valueViewModelFactory;
            _modelValueFactory = modelValueFactory;

            AddItemAfterCommand = new DelegateCommand<uint?>(AddItemAfter);
            CloneItemFromCommand = new DelegateCommand<uint?>(CloneItemFrom);
            RemoveItemAtCommand = new DelegateCommand<uint?>(RemoveItemAt);
            UpdateValueViewModelsCommand = new DelegateCommand(() => UpdateValueViewModels());

            ListDatapoolItemObservable = observable;

            IsLinked = ListDatapoolItemObservable.Item.IsLinked();
            ItemMode = ListDatapoolItemObservable.Item.ItemMode;
            ValueViewModels = new ObservableCollection<ListValueViewModel>();

            BindingOperations.EnableCollectionSynchronization(ValueViewModels, _valueViewModelsLock);
        }

        /// <summary>
        ///     ObservableCollection of value view models.
        /// </summary>
        public ObservableCollection<ListValueViewModel> ValueViewModels
        {
            get;
            private set;
        }

        /// <summary>
        ///     Gets or sets the corresponding datpool item.
        /// </summary>
        public ListDatapoolItemObservable ListDatapoolItemObservable
        {
            get;
            private set;
        }

        /// <summary>
        ///     Gets the name of the corresponding datapool item.
        /// </summary>
        public string DatapoolItemName => ListDatapoolItemObservable.Item.Name;

        /// <summary>
        ///     Gets the value indicating if the corresponding datapool item is a linked item.
        /// </summary>
        public bool IsLinked
        {
            get;
            private set;
        }

        /// <summary>
        ///     Gets the item mode of the corresponding datapool item.
        /// </summary>
        public DpItemMode ItemMode
        {
            get;
            private set;
        }

        /// <summary>
        ///     Provides access to the first value view model.
        /// </summary>
        public IValueViewModel ValueViewModel
        {
            get;
            private set;
        }

        /// <summary>
        ///     An ICommand for adding a new item after the given index.
        /// </summary>
        public ICommand AddItemAfterCommand
        {
            get;
            private set;
        }

        /// <summary>
        ///     An ICommand for cloning an item from the given index.
        /// </summary>
        public ICommand CloneItemFromCommand
        {
            get;
            private set;
        }

        /// <summary>
        ///     An ICommand for removing an item at the given index.
        /// </summary>
        public ICommand RemoveItemAtCommand
        {
            get;
            private set;
        }

        /// <summary>
        ///     An ICommand for updating all value view models.
        /// </summary>
        public ICommand UpdateValueViewModelsCommand
        {
            get;
            private set;
        }

        /// <summary>
        ///     Gets the ListLength.
        /// </summary>
        public uint ListLength => ListDatapoolItemObservable.ListLength;

        /// <summary>
        ///     Removes an item at the given index asynchronous.
        /// </summary>
        private async void RemoveItemAt(uint? index)
        {
            if (index != null)
            {
                await ListDatapoolItemObservable.RemoveItemFrom((uint)index);
            }
        }

        /// <summary>
        ///     Clones the item from the given index.
        /// </summary>
        private async void CloneItemFrom(uint? index)
        {
            if (index != null)
            {
                var cloneIndex = (uint)index + 1;
                var sourceValueViewModel = ValueViewModels.ElementAt((int)index);

                var cloneValueViewModel = CreateListItemValueViewModelWithModelValue(cloneIndex);
                cloneValueViewModel.IsDirty = false;
                cloneValueViewModel.ValueViewModel.Value = sourceValueViewModel.ValueViewModel.Value;

                await InsertItemTo(cloneValueViewModel, cloneIndex);
            }
        }

        /// <summary>
        ///     Adds a new item after the given index asynchronous.
        /// </summary>
        private async void AddItemAfter(uint? index)
        {
            var newIndex = (uint)0;

            if (index != null && ValueViewModels.Count > 0)
            {
                newIndex = (uint)index + 1;
            }

            var newValueViewModel = CreateListItemValueViewModelWithModelValue(newIndex);
            newValueViewModel.IsDirty = false;

            await InsertItemTo(newValueViewModel, newIndex);
        }

        /// <summary>
        ///     Inserts a new item at the given index.
        /// </summary>
        private async Task InsertItemTo(ListValueViewModel valueViewModel, uint index)
        {
            await ListDatapoolItemObservable.AddItemTo(index, valueViewModel.ValueViewModel.Value);
        }

        /// <summary>
        ///     Reacts to an change of a list entry value.
        /// </summary>
        protected async void OnListValueViewModelUpdated(object sender, ListValueViewModelUpdatedArgs args)
        {
            await WriteListItemValueAsyncImpl(args.Index, args.Value);
        }

        /// <summary>
        ///     Writes the async to the list item with the corresponding index.
        /// </summary>
        internal Task WriteListItemValueAsyncImpl(uint index, ModelValue value)
        {
            return ListDatapoolItemObservable.WriteValueTo(index, value);
        }

        /// <summary>
        ///     Reacts to a change in the datapool item value.
        /// </summary>
        public void OnValueChanged(IDatapoolItemObservable source, ModelValue value)
        {
            var unknownValue = value as ModelUnknownValue;
            if (unknownValue != null)
            {
                UpdateValueViewModels();
            }
        }

        /// <summary>
        ///     Update value view models asynchronous.
        /// </summary>
        private async void UpdateValueViewModels()
        {
            var length = await ListDatapoolItemObservable.GetListLength();

            lock (_valueViewModelsLock)
            {
                if (length > ValueViewModels.Count)
                {
                    for (var index = ValueViewModels.Count; index < length; ++index)
                    {
                        var valueViewModel = CreateListItemValueViewModelWithModelValue((uint)index);

                        ValueViewModels.Add(valueViewModel);
                    }
                }
                else if (length < ValueViewModels.Count)
                {
                    for (var index = ValueViewModels.Count - 1; index > (int)length - 1; --index)
                    {
                        ValueViewModels[index].ValueAccessor = null;
                        ValueViewModels[index].ListValueViewModelUpdated -= OnListValueViewModelUpdated;
                        ValueViewModels.RemoveAt(index);
                    }
                }
            }

            RefreshView();
        }

        /// <summary>
        ///     Refreshes the view.
        /// </summary>
        private void RefreshView()
        {
            foreach (var viewModel in ValueViewModels.ToList())
            {
                viewModel.IsDirty = true;
            }
            OnPropertyChanged(() => ListLength);
        }

        /// <summary>
        ///     Reads a value for the list item with the corresponding index.
        /// </summary>
        private async Task<ModelValue> ReadValueForItem(uint index)
        {
            return await ListDatapoolItemObservable.ReadValue(index);
        }

        /// <summary>
        ///     Creates a view model with corresponding model value for a list value.
        /// </summary>
        private ListValueViewModel CreateListItemValueViewModelWithModelValue(uint index)
        {
            var modelValue = _modelValueFactory.CreateByTypeId(ListDatapoolItemObservable.Item.ValueType.BaseType);
            var valueViewModel = _valueViewModelFactory.CreateListValueViewModelWithModelValue(modelValue, index);
            valueViewModel.ListValueViewModelUpdated += OnListValueViewModelUpdated;
            valueViewModel.ValueAccessor = ReadValueForItem;
            return valueViewModel;
        }

        /// <summary>
        ///     Observe this instance.
        /// </summary>
        public Task ObserveAsync()
        {
            return ListDatapoolItemObservable.Subscribe(this);
        }

        /// <summary>
        ///     Stops the observing.
        /// </summary>
        public Task StopObservingAsync()
        {
            lock (_valueViewModelsLock)
            {
                foreach (var viewModel in ValueViewModels)
                {
                    viewModel.ValueAccessor = null;
                    viewModel.ListValueViewModelUpdated -= OnListValueViewModelUpdated;
                }

                ValueViewModels.Clear();
            }

            return ListDatapoolItemObservable.Unsubscribe(this);
        }
    }
}
