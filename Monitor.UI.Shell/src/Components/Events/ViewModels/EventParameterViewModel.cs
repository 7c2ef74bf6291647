/*
 * Pairs one event parameter with its current ModelValue and the value view model that edits it. It
 * keeps Value in step with the edits the value view model reports.
 */
using Jaldanex.Guide.Monitor.Model.Event;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Ui.Values.ViewModels;
using Prism.Mvvm;

namespace Jaldanex.Guide.Monitor.Ui.Components.Events.ViewModels
{
    internal class EventParameterViewModel : BindableBase, IEventParameterViewModel
    {
        private ModelValue _value;

#region Properties
        public EventParameter Parameter { get; }
        public ModelValue Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }

        public IValueViewModel ValueViewModel { get; }
#endregion

#region Structors
        public EventParameterViewModel(EventParameter parameter, ModelValue value, IValueViewModel valueViewModel)
        {
            Parameter = parameter;
            Value = value;
            ValueViewModel = valueViewModel;
            // The editor starts on the same ModelValue instance as Value.
            ValueViewModel.Value = value;
            // After construction, each update event replaces Value with the reported value, which
            // raises a property change through SetProperty.
            ValueViewModel.ValueViewModelUpdated += OnValueViewModelUpdated;
        }

        private void OnValueViewModelUpdated(object sender, ValueViewModelUpdatedArgs args)
        {
            Value = args.Value;
        }
#endregion
    }
}
