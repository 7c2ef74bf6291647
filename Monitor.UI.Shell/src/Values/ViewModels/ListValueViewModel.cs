/*
 * Wraps one element of a list value. While the dirty flag is set and ValueAccessor is present,
 * reading ValueViewModel starts a background fetch for this index. The fetched model value is
 * written into the inner view model, which is first replaced by a factory-built one if the value's
 * type changed. Edits in the inner view model are raised again as ListValueViewModelUpdated, with
 * the index attached. While ValueAccessor is null the flag stays set, so the first read after it
 * is assigned does the fetch.
 */
using System;
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Utilities;
using log4net;
using Prism.Mvvm;

namespace Jaldanex.Guide.Monitor.Ui.Values.ViewModels
{
    public class ListValueViewModel : BindableBase
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ListValueViewModel));

        public event EventHandler<ListValueViewModelUpdatedArgs> ListValueViewModelUpdated;
        
        private IValueViewModel _valueViewModel;
        private uint _index;
        private bool _isDirty;
        private readonly IValueViewModelFactory _valueViewModelFactory;

        public IValueViewModel ValueViewModel
        {
            get
            {
                if (!IsDirty || ValueAccessor == null)
                {
                    return _valueViewModel;
                }
                
                // RefreshValueViewModel only queues the fetch, so this read still returns the old
                // view model and the new value arrives in it later. Clearing IsDirty here stops
                // repeated reads from queuing more fetches.
                RefreshValueViewModel();
                IsDirty = false;
                return _valueViewModel;
            }
            private set => SetProperty(ref _valueViewModel, value);
        }

        private void OnValueViewModelUpdated(object sender, ValueViewModelUpdatedArgs args)
        {
            ListValueViewModelUpdated?.Raise(this,
                new ListValueViewModelUpdatedArgs(args.Value,Index));
        }

        public uint Index
        {
            get => _index;
            set => SetProperty(ref _index, value);
        }

        public bool IsDirty
        {
            get => _isDirty;
            set
            {
                _isDirty = value;
                if(_isDirty)
                {
                    // Setting the flag to true tells bound views to read ValueViewModel again, and
                    // that read is what starts the refresh. Setting it to false raises nothing.
                    OnPropertyChanged(() => ValueViewModel);
                }
            }
        }
        
        public Func<uint, Task<ModelValue>> ValueAccessor { get; set; }

        public ListValueViewModel(IValueViewModel valueViewModel, uint index,
            IValueViewModelFactory valueViewModelFactory)
        {
            Index = index;
            // The wrapper starts dirty, so the first read with an accessor set fetches the
            // element's value.
            IsDirty = true;
            
            _valueViewModelFactory = valueViewModelFactory;
            _valueViewModel = valueViewModel;
            _valueViewModel.ValueViewModelUpdated += OnValueViewModelUpdated;
        }

        private void RefreshValueViewModel()
        {
            Task.Run(async () =>
            {
                ModelValue newValue;
                try
                {
                    newValue = await ValueAccessor(Index);
                    if (newValue == null)
                    {
                        throw new InvalidOperationException($"No value returned for list index {Index}.");
                    }
                }
                catch (Exception ex)
                {
                    // This sets the field rather than the property, so no notification is raised,
                    // but the next read of ValueViewModel retries the fetch.
                    _isDirty = true;
                    Logger.Error($"Failed to refresh list value at index {Index}", ex);
                    return;
                }
                
                // If the model value has a different type than the the view model value , we need to create a new value view model.
                // This could happen if the value type depends on the index in the data pool array.
                if (newValue.GetType() != _valueViewModel.Value.GetType())
                {
                    CreateNewValueViewModel(newValue);
                }

                // The Value setter updates DisplayedValue; this code runs on a thread-pool thread,
                // not on the thread that read the property.
                _valueViewModel.Value = newValue;
            });
        }

        private void CreateNewValueViewModel(ModelValue newTypeValue)
        {
            // The old view model is unsubscribed before it is replaced, so its later edits no
            // longer raise ListValueViewModelUpdated for this index.
            if (_valueViewModel != null)
            {
                _valueViewModel.ValueViewModelUpdated -= OnValueViewModelUpdated;
            }
            ValueViewModel = _valueViewModelFactory.CreateWithModelValue(newTypeValue);
            if (_valueViewModel != null)
            {
                _valueViewModel.ValueViewModelUpdated += OnValueViewModelUpdated;
            }
        }
    }
    
    public class ListValueViewModelUpdatedArgs : EventArgs
    {
        public ModelValue Value { get; private set; }

        public uint Index { get; private set; }

        public ListValueViewModelUpdatedArgs(ModelValue value, uint index = 0)
        {
            Value = value;
            Index = index;
        }
    }
}
