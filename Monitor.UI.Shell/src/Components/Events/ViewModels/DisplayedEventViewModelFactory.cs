/*
 * Builds displayed event view models from event models. For each declared parameter it creates a
 * default ModelValue from the parameter's type id and may replace that value with a supplied
 * default. It wraps the result in a value view model and an EventParameterViewModel. It then
 * resolves a namespace view model from the event's namespace id and puts everything together in a
 * DisplayedEventViewModel. The simple Create overload passes no defaults and a collapsed parameter
 * view, while the other forwards restored values and the open flag.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Monitor.Model.Event;
using Event = Jaldanex.Guide.Monitor.Model.Event;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Ui.Components.Namespace;
using Jaldanex.Guide.Monitor.Ui.Components.Namespace.ViewModels;
using Jaldanex.Guide.Monitor.Ui.Values.ViewModels;
using Jaldanex.Guide.Monitor.Utilities;

namespace Jaldanex.Guide.Monitor.Ui.Components.Events.ViewModels
{
    [Export(typeof(IDisplayedEventViewModelFactory))]
    internal class DisplayedEventViewModelFactory : IDisplayedEventViewModelFactory
    {
#region Structors
        [ImportingConstructor]
        public DisplayedEventViewModelFactory(
            IEventService eventService,
            IModelValueFactory modelValueFactory,
            IValueViewModelFactory valueViewModelFactory,
            INamespaceViewModelFactory namespaceViewModelFactory)
        {
            _eventService = eventService;
            _modelValueFactory = modelValueFactory;
            _valueViewModelFactory = valueViewModelFactory;
            _namespaceViewModelFactory = namespaceViewModelFactory;
        }

#endregion
#region Methods
        public IDisplayedEventViewModel Create(Event.Event eventInfo)
        {
            // An empty value list means every parameter keeps the default created for its type.
            return CreateDisplayedEventViewModel(eventInfo, new List<object>(), false);
        }

        public IDisplayedEventViewModel Create(Event.Event eventInfo, IEnumerable<object> defaultValues, bool openParameterView)
        {
            return CreateDisplayedEventViewModel(eventInfo, defaultValues, openParameterView);
        }

        public IDisplayedEventViewModel CreateDisplayedEventViewModel(
            Event.Event eventInfo, 
            IEnumerable<object> parameterValues, 
            bool openParameterView)
        {
            var models = new List<IEventParameterViewModel>();
            var eventParameters = eventInfo.Parameters;
            // The values are materialized once so they can be indexed by parameter position.
            var values = parameterValues.ToList();
            // The loop runs over the event's declared parameters, not over the supplied values.
            // Surplus values are ignored, and parameters without a supplied value keep their
            // defaults.
            for (int i = 0; i < eventParameters.Count; i++)
            {
                var modelValue = CreateModelValue(eventParameters, values, i);
                // The same ModelValue instance goes to both the value view model and the parameter
                // view model.
                var valueViewModel = _valueViewModelFactory.CreateWithModelValue(modelValue);
                var paraModel = new EventParameterViewModel(eventParameters[i], modelValue, valueViewModel);
                models.Add(paraModel);
            }

            var namespaceModel = _namespaceViewModelFactory.Create(eventInfo.NamespaceId);

            var eventModel = new DisplayedEventViewModel(eventInfo, models, _eventService, namespaceModel, openParameterView);

            return eventModel;
        }
#endregion
#region Data
        private readonly IEventService _eventService;
        private readonly IModelValueFactory _modelValueFactory;
        private readonly IValueViewModelFactory _valueViewModelFactory;
        private readonly INamespaceViewModelFactory _namespaceViewModelFactory;
#endregion
#region Helper Functions
        /// <summary>
        /// Values are matched to parameters by position. For example, with supplied values [5,
        /// "x"], index 0 takes 5 only if the factory's default for that parameter is also an Int32.
        /// If the default for index 1 is a Boolean, the string "x" does not match and the default
        /// stays.
        /// </summary>
        private ModelValue CreateModelValue(
            IReadOnlyList<EventParameter> eventParameters, IReadOnlyList<object> parameterValues, int index)
        {
            var modelValue = _modelValueFactory.CreateByTypeId(eventParameters[index].Type.Id);
            if (index < parameterValues.Count)
            {
                var param = parameterValues[index];
                // A value is copied only when the default is non-null and both runtime types are
                // exactly equal. A default of null always leaves the created value unchanged.
                if (modelValue.Value != null && param.GetType() == modelValue.Value.GetType())
                {
                    modelValue.Value = param;
                }                
            }

            return modelValue;
        }
#endregion
    }
}
