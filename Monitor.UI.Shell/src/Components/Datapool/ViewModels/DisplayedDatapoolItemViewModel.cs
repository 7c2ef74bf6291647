/*
 * Wraps one observed datapool item as a row view model. The name, id, mode and link state come
 * from the observable's item, and the value is shown through a value view model that the factory
 * builds for the value's type. Edits raised by that value view model are written back to the
 * observable. Values pushed by the observable replace the shown value, and a new value view model
 * is swapped in when the runtime type changes. Callers start updates with ObserveAsync and end
 * them with StopObservingAsync, which also drops the value and source-indicator hooks.
 */
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Service.Datapool;
using Jaldanex.Guide.Monitor.Ui.Components.Datapool.Utilities;
using Jaldanex.Guide.Monitor.Ui.Values.ViewModels;
using Jaldanex.Guide.Utilities;
using Prism.Mvvm;
using System;
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Ui.Components.Namespace.ViewModels;
using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Ui.Components.Datapool.ViewModels
{
    internal class DisplayedDatapoolItemViewModel : BindableBase, IDisplayedDatapoolItemViewModel, IDatapoolItemObserver
    {
        private readonly IDatapoolItemObservable _observable;
        private readonly IValueViewModelFactory _valueViewModelFactory;
        private IValueViewModel _valueViewModel;
        private ISourceIndicatorViewModel _sourceIndicatorViewModel;

        public string DatapoolItemName => _observable.Item.Name;

        public INamespaceViewModel Namespace { get; }

        public string DatapoolId => _observable.Item.InternalItemId;

        public DpItemMode ItemMode { get; private set; }
        public bool IsLinked { get; private set; }

        public ISourceIndicatorViewModel SourceIndicatorViewModel
        {
            get => _sourceIndicatorViewModel;
            private set => SetProperty(ref _sourceIndicatorViewModel, value);
        }

        public IValueViewModel ValueViewModel
        {
            get => _valueViewModel;
            private set => SetProperty(ref _valueViewModel, value);
        }

        public DisplayedDatapoolItemViewModel(IDatapoolItemObservable observable, INamespaceViewModel namespaceViewModel, ISourceIndicatorViewModel iconViewModel, IValueViewModelFactory valueViewModelFactory)
        {
            Precondition.IsNotNull(observable, nameof(observable));
            Precondition.IsNotNull(valueViewModelFactory, nameof(valueViewModelFactory));

            _observable = observable;
            _valueViewModelFactory = valueViewModelFactory;

            // IsLinked and ItemMode are captured once here and are not refreshed by later value
            // changes.
            IsLinked = _observable.Item.IsLinked();
            ItemMode = _observable.Item.ItemMode;
            Namespace = namespaceViewModel;
            SourceIndicatorViewModel = iconViewModel;
            // Building the first value view model here means ValueViewModel is already set before
            // any OnValueChanged compares types against it.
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

        public async Task ObserveAsync()
        {
            // Subscribes before requesting a value, so the observer is already registered when the
            // requested value arrives.
            await _observable.Subscribe(this);
            await _observable.RequestValue();
        }

        public Task StopObservingAsync()
        {
            ValueViewModel.ValueViewModelUpdated -= OnValueViewModelUpdated;
            SourceIndicatorViewModel.Unsubscribe();
            return _observable.Unsubscribe(this);
        }

        void IDatapoolItemObserver.OnValueChanged(IDatapoolItemObservable  source, ModelValue value)
        {
            // A value of a different runtime type, such as a number replacing text, needs a value
            // view model made for that type. Values of the same type reuse the existing one.
            if (value.GetType() != ValueViewModel.Value.GetType())
            {
                CreateNewValueViewModel(value);
            }
            ValueViewModel.Value = value;
        }

        private void CreateNewValueViewModel(ModelValue newTypeValue)
        {
            // Unhooks the outgoing view model so its later edits are no longer written to the
            // datapool.
            if (ValueViewModel != null)
            {
                ValueViewModel.ValueViewModelUpdated -= OnValueViewModelUpdated;
            }
            ValueViewModel = _valueViewModelFactory.CreateWithModelValue(newTypeValue);
            ValueViewModel.ValueViewModelUpdated += OnValueViewModelUpdated;
        }
    }
}
