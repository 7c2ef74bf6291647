using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Monitor.Model.Event;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Ui.Values.ViewModels;
using Jaldanex.Guide.Monitor.Utilities;

namespace Jaldanex.Guide.Monitor.Ui.Events.ViewModels
{
    /// <summary>
    /// A factory for DisplayedEventViewModel
    /// </summary>
    [Export(typeof(IDisplayedEventViewModelFactory))]
    public class DisplayedEventViewModelFactory : IDisplayedEventViewModelFactory
    {
        private readonly IEventService _eventService;
        private readonly IModelValueFactory _modelValueFactory;
        private readonly IValueViewModelFactory _valueViewModelFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayedEventViewModelFactory" /> class.
        /// Depends on the <see cref="IEventService"/>.
        /// </summary>
        /// <param name="eventService">The event service.</param>
        /// <param name="modelValueFactory">The model value factory.</param>
        /// <param name="valueViewModelFactory">The value view model factory.</param>
        [ImportingConstructor]
        public DisplayedEventViewModelFactory(
                IEventService eventService,
                IModelValueFactory modelValueFactory,
                IValueViewModelFactory valueViewModelFactory)
        {
            _eventService = eventService;
            _modelValueFactory = modelValueFactory;
            _valueViewModelFactory = valueViewModelFactory;
        }

        /// <summary>
        /// Creates a DisplayedEvent based on an event.
        /// </summary>
        /// <param name="eventInfo">The event.</param>
        /// <returns>Returns a new linked displayed event.</returns>
        public IDisplayedEventViewModel Create(Jaldanex.Guide.Monitor.Model.Event.Event eventInfo)
        {
            return CreateDisplayedEventViewModel(eventInfo, new List<object>(), default(bool));
        }

        /// <summary>
        /// Creates a DisplayedEvent based on an event and a set of default values.
        /// </summary>
        /// <param name="eventInfo">The event.</param>
        /// <param name="defaultValues">The parameter values.</param>
        /// <param name="openParameterView">If set to <c>true</c> the view for parameters will be forced return. </param>
        /// <returns>Returns a new linked displayed event.</returns>
        public IDisplayedEventViewModel Create(
                Jaldanex.Guide.Monitor.Model.Event.Event eventInfo,
                IEnumerable<object> defaultValues,
                bool openParameterView)
        {
            return CreateDisplayedEventViewModel(eventInfo, defaultValues, openParameterView);
        }

        /// <summary>
        /// Creates a DisplayedEvent based on an event and a set of parameter values.
        /// </summary>
        /// <param name="eventInfo">The event.</param>
        /// <param name="parameterValues">The parameter values.</param>
        /// <param name="openParameterView">Forces to open the view for parameters.</param>
        /// <returns>Eventview model.</returns>
        public IDisplayedEventViewModel CreateDisplayedEventViewModel(
                Jaldanex.Guide.Monitor.Model.Event.Event eventInfo,
                IEnumerable<object> parameterValues,
                bool openParameterView)
        {
            var eventParameterViewModels = new List<IEventParameterViewModel>();

            IReadOnlyList<EventParameter> eventParameters = eventInfo.Parameters;
            var values = parameterValues.ToList();

            for (var index = 0; index < eventParameters.Count; index++)
            {
                var modelValue = CreateModelValue(eventParameters, values, index);
                var valueViewModel = _valueViewModelFactory.CreateWithModelValue(modelValue);

                var eventParameterViewModel =
                        new EventParameterViewModel(eventParameters[index], modelValue, valueViewModel);
                eventParameterViewModels.Add(eventParameterViewModel);
            }

            return new DisplayedEventViewModel(
                    eventInfo,
                    eventParameterViewModels,
                    _eventService,
                    openParameterView);
        }

        private ModelValue CreateModelValue(
                IReadOnlyList<EventParameter> eventParameters,
                IReadOnlyList<object> parameterValues,
                int index)
        {
            var value = _modelValueFactory.CreateByTypeId(eventParameters[index].Type.Id);

            if (index < parameterValues.Count)
            {
                var defaultValue = parameterValues[index];
                if (value.Value != null && defaultValue.GetType() == value.Value.GetType())
                {
                    value.Value = defaultValue;
                }
            }

            return value;
        }
    }
}
