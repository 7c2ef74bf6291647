/*
 * Pairs one event parameter definition with its current value and the editor view model that edits
 * it. The constructor pushes the initial value into the editor. After that, every
 * ValueViewModelUpdated event copies the edited value back into Value, which raises change
 * notification. Setting Value directly does not update the editor.
 */
using Jaldanex.Guide.Monitor.Model.Event;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Ui.Values.ViewModels;
using Prism.Mvvm;

namespace Jaldanex.Guide.Monitor.Ui.Events.ViewModels
{
    public class EventParameterViewModel : BindableBase, IEventParameterViewModel
    {
        private ModelValue _value;       

        public EventParameter Parameter { get; private set; }

        public ModelValue Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }  
        }
        
        public IValueViewModel ValueViewModel { get; private set; }

        public EventParameterViewModel(EventParameter parameter, ModelValue value, IValueViewModel valueViewModel)
        {
            Parameter = parameter;
            Value = value;

            ValueViewModel = valueViewModel;
            ValueViewModel.Value = value;
            // Each update from the editor overwrites Value through OnValueViewModelUpdated.
            ValueViewModel.ValueViewModelUpdated += OnValueViewModelUpdated;        
        }

        private void OnValueViewModelUpdated(object sender, ValueViewModelUpdatedArgs args)
        {
            Value = args.Value;
        }
    }
}
