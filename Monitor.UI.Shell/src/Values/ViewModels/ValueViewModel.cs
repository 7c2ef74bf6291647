/*
 * Base for value view models that keep a model value and its displayed form in step. Setting Value
 * converts the model value into the display value. Running ValueChangedCommand validates the
 * displayed value and restores it from the model if it is invalid. Otherwise it converts the
 * displayed value into a new model value and raises ValueViewModelUpdated, but only when the
 * underlying value changed. Subclasses override Validate and the two conversions; the defaults
 * accept any input and cast directly.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Utilities;
using Prism.Commands;
using Prism.Mvvm;

namespace Jaldanex.Guide.Monitor.Ui.Values.ViewModels
{
    internal abstract class ValueViewModel<TDisplayType, TModelValueType> : BindableBase, IValueViewModel
        where TModelValueType: ModelValue, new()
    {
        public event EventHandler<ValueViewModelUpdatedArgs> ValueViewModelUpdated;
        
        public ICommand ValueChangedCommand { get; private set; }

        private TDisplayType _displayedValue;
        public TDisplayType DisplayedValue
        {
            get => _displayedValue;
            set => SetProperty(ref _displayedValue, value);
        }
        
        private ModelValue _modelValue;
        public virtual ModelValue Value
        {
            get => _modelValue;
            set
            {
                if (!SetProperty(ref _modelValue, value)) { return; }
                
                if(_modelValue.Value == null)
                {
                    DisplayedValue = default(TDisplayType); return;
                }

                DisplayedValue = ConvertToDisplayedValue(_modelValue);
            }
        }

        protected ValueViewModel()
        {
            // The view model starts with an empty model value of the concrete type, so Value and
            // its Value member can be read before the first assignment.
            _modelValue = new TModelValueType();
            ValueChangedCommand = new DelegateCommand( () => ValueChanged());
        }

        protected virtual bool Validate(TDisplayType value) => true;

        protected virtual ModelValue ConvertToModelValue(TDisplayType displayValue) =>
            new TModelValueType { Value= displayValue };

        protected virtual TDisplayType ConvertToDisplayedValue(ModelValue value) => (TDisplayType) value.Value;

        private void ValueChanged()
        {
            if (!Validate(DisplayedValue))
            {
                RestoreValue();
                return;
            }

            ModelValue newModelValue = ConvertToModelValue(DisplayedValue);
            if (!Equals(_modelValue.Value, newModelValue.Value))
            {
                // This writes the field, not the property, so the displayed value is not converted
                // again and no change notification for Value is raised.
                _modelValue = newModelValue;
                ValueViewModelUpdated?.Raise(this, new ValueViewModelUpdatedArgs(Value));
            }
        }
        
        private void RestoreValue() { DisplayedValue = ConvertToDisplayedValue(Value); }
    }
}
