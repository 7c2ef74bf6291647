using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Service.Datapool;
using Jaldanex.Guide.Monitor.Ui.DatapoolItems.Utilities;
using Jaldanex.Guide.Monitor.Ui.Utilities;
using Jaldanex.Guide.Monitor.Ui.Values.ViewModels;
using Jaldanex.Guide.Utilities;

using Prism.Commands;
using Prism.Mvvm;

using System;
using System.Threading.Tasks;

namespace Jaldanex.Guide.Monitor.Ui.DatapoolItems.ViewModels
{
    /// <summary>
    /// A DatapoolItemViewModel that represents a single observed datapool item.
    /// </summary>
    public class DisplayedDatapoolItemViewModel : BindableBase, IDisplayedDatapoolItemViewModel, IDatapoolItemObserver
    {
        private readonly IDatapoolItemObservable _observable;
        private readonly IValueViewModelFactory _valueViewModelFactory;

        private IValueViewModel _valueViewModel;

        #region Properties

        /// <summary>
        /// Gets the name of this datapool item.
        /// </summary>
        public string DatapoolItemName { get { return _observable.Item.Name; } }

        /// <summary>
        /// Gets the Mode associated with this datapool item.
        /// </summary>
        public DpItemMode ItemMode { get; private set; }

        /// <summary>
        /// Gets whether this datapool item is currently linked.
        /// </summary>
        public bool IsLinked { get; private set; }

        /// <summary>
        /// Gets or sets the view model of the value associated with this item.
        /// </summary>
        public IValueViewModel ValueViewModel
        {
            get
            {
                return _valueViewModel;
            }
            private set
            {
                SetProperty(ref _valueViewModel, value);
            }
        }

        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayedDatapoolItemViewModel"/> class with the needed parameters.
        /// </summary>
        /// <param name="observable">The datapool item to observe.</param>
        /// <param name="valueViewModelFactory">factory for value view models depending on value type.</param>
        public DisplayedDatapoolItemViewModel(IDatapoolItemObservable observable, IValueViewModelFactory valueViewModelFactory)
        {
            Precondition.IsNotNull(observable, nameof(observable));
            Precondition.IsNotNull(valueViewModelFactory, nameof(valueViewModelFactory));

            _observable = observable;
            _valueViewModelFactory = valueViewModelFactory;

            IsLinked = _observable.Item.IsLinked();
            ItemMode = _observable.Item.ItemMode;
            CreateNewValueViewModel(observable.Value);
        }

        private async void OnValueViewModelUpdated(object sender, ValueViewModelUpdatedArgs args)
        {
            await WriteValueAsyncImpl(args.Value);
        }

        internal Task WriteValueAsyncImpl(ModelValue value)
        {
            return _observable.WriteValue(value);
        }

        /// <summary>
        /// Observe value changed for this datapool item.
        /// </summary>
        /// <returns>A Task for asynchronous execution.</returns>
        public async Task ObserveAsync()
        {
            await _observable.Subscribe(this);
            await _observable.RequestValue();
        }

        /// <summary>
        /// Stop observing value changed for this datapool item.
        /// </summary>
        public Task StopObservingAsync()
        {
            ValueViewModel.ValueViewModelUpdated -= OnValueViewModelUpdated;
            return _observable.Unsubscribe(this);
        }

        void IDatapoolItemObserver.OnValueChanged(IDatapoolItemObservable source, ModelValue value)
        {
            if (value.GetType() != ValueViewModel.Value.GetType())
            {
                CreateNewValueViewModel(value);
            }

            ValueViewModel.Value = value;
        }

        private void CreateNewValueViewModel(ModelValue newTypeValue)
        {
            if (ValueViewModel != null)
            {
                ValueViewModel.ValueViewModelUpdated -= OnValueViewModelUpdated;
            }

            ValueViewModel = _valueViewModelFactory.CreateWithModelValue(newTypeValue);
            ValueViewModel.ValueViewModelUpdated += OnValueViewModelUpdated;
        }
    }
}
