/*
 * Builds the value view model that matches a model value's runtime type, using a fixed map; types
 * not in the map get an UnknownValueViewModel. The new view model receives the model value through
 * its Value setter, so its displayed value is filled at once. List elements are wrapped in a
 * ListValueViewModel that keeps this factory, so it can rebuild its inner view model when an
 * element's type changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Utilities;

namespace Jaldanex.Guide.Monitor.Ui.Values.ViewModels
{
    /// <inheritdoc cref="IValueViewModelFactory"/>
    [Export(typeof(IValueViewModelFactory))]
    internal class ValueViewModelFactory : IValueViewModelFactory
    {
        private readonly Dictionary<Type, Func<IValueViewModel>> _modelValueTypeValueViewModelTypeMap;

        [ImportingConstructor]
        public ValueViewModelFactory()
        {
            _modelValueTypeValueViewModelTypeMap = CreateModelValueTypeValueViewModelTypeMap();
        }

        private static Dictionary<Type, Func<IValueViewModel>> CreateModelValueTypeValueViewModelTypeMap()
        {
            // Each entry is a constructor delegate, so every call gets a fresh view model instead
            // of a shared one.
            return new Dictionary<Type, Func<IValueViewModel>>
            {
                { typeof(ModelInteger), () => new IntegerValueViewModel() },
                { typeof(ModelFloat), () => new FloatValueViewModel() },
                { typeof(ModelString), () => new StringValueViewModel() },
                { typeof(ModelBool), () => new BoolValueViewModel() },
                { typeof(ModelColor), () => new ColorValueViewModel() },
            };
        }

        private IValueViewModel CreateValueViewModelInternal(ModelValue modelValue)
        {
            // The lookup uses the exact runtime type, so a subclass of a mapped model type finds
            // no entry and falls back to UnknownValueViewModel.
            Func<IValueViewModel> constructFunc = _modelValueTypeValueViewModelTypeMap.GetValueOrDefault(
                modelValue.GetType(), () => new UnknownValueViewModel());
            
            IValueViewModel newValueViewModel = constructFunc();
            newValueViewModel.Value = modelValue;

            return newValueViewModel;
        }

        public IValueViewModel CreateWithModelValue(ModelValue modelValue)
        {
            return CreateValueViewModelInternal(modelValue);
        }
        
        public ListValueViewModel CreateListValueViewModelWithModelValue(ModelValue modelValue, uint index)
        {
            IValueViewModel newValueViewModel = CreateValueViewModelInternal(modelValue);

            // The wrapper starts dirty, so its element value is fetched again on the first read
            // once an accessor is set.
            return new ListValueViewModel(newValueViewModel, index, this);
        }
    }

    public class ValueViewModelUpdatedArgs : EventArgs
    {
        public ModelValue Value { get; private set; }

        public ValueViewModelUpdatedArgs(ModelValue value)
        {
            Value = value;
        }
    }
}
