/*
 * Represents one event shown in the events panel. It holds the event model, its namespace view
 * model, its editable parameter view models and a command that fires the event. The constructor
 * copies the supplied parameters into a private observable collection, exposes it only through a
 * read-only wrapper, and then wires the fire command. When the command runs, it reads each
 * parameter view model's current ModelValue and passes the list to the event service
 * asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Model.Event;
using Event = Jaldanex.Guide.Monitor.Model.Event;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Ui.Components.Namespace.ViewModels;
using Jaldanex.Guide.Utilities;
using Prism.Commands;
using Prism.Mvvm;

namespace Jaldanex.Guide.Monitor.Ui.Components.Events.ViewModels
{
    internal class DisplayedEventViewModel : BindableBase, IDisplayedEventViewModel
    {
        private readonly IEventService _eventService;
        private bool _parameterViewOpen;
        /// <summary>
        /// Backing store for Parameters, which is held here so that Parameters stays read-only for
        /// callers.
        /// </summary>
        private ObservableCollection<IEventParameterViewModel> _eventParameterViewModels;

#region Properties
        public Event.Event Event { get; private set; }
        public INamespaceViewModel Namespace { get; private set; }
        public ICommand FireEventCommand { get; private set; }
        public ReadOnlyObservableCollection<IEventParameterViewModel> Parameters { get; private set; }

        public bool IsParameterViewExpanded
        {
            get { return _parameterViewOpen; }
            set { SetProperty(ref _parameterViewOpen, value); }
        }

#endregion
#region Structors

        /// <summary>
        /// Convenience overload that always starts with the parameter view collapsed.
        /// </summary>
        public DisplayedEventViewModel(
            Event.Event theEvent,
            IEnumerable<IEventParameterViewModel> parameters,
            IEventService eventService,
            INamespaceViewModel namespaceViewModel)
            : this(theEvent, parameters, eventService, namespaceViewModel, false)
        {
        }

        public DisplayedEventViewModel(
            Event.Event theEvent,
            IEnumerable<IEventParameterViewModel> parameters,
            IEventService eventService,
            INamespaceViewModel namespaceViewModel,
            bool openParameterView)
        {
            // Only the event service is checked here; the event and the namespace view model are
            // stored as given.
            Precondition.IsNotNull(eventService, "eventService");

            _eventService = eventService;
            Namespace = namespaceViewModel;
            Event = theEvent;

            // Parameters must be built before IsParameterViewExpanded is set, because that step
            // reads Parameters.
            Parameters = CreateParameters(parameters);
            FireEventCommand = new DelegateCommand<IReadOnlyList<IEventParameterViewModel>>(FireEvent);
            // The parameter view opens only when it is requested and at least one parameter
            // exists. An event without parameters stays collapsed even if openParameterView is
            // true.
            IsParameterViewExpanded = openParameterView && Parameters.Any();
        }

#endregion
#region Methods

        private ReadOnlyObservableCollection<IEventParameterViewModel> CreateParameters(
            IEnumerable<IEventParameterViewModel> parameters)
        {
            // The read-only wrapper observes this collection, so any change made to it shows up
            // through Parameters.
            _eventParameterViewModels = new ObservableCollection<IEventParameterViewModel>(parameters);
            return new ReadOnlyObservableCollection<IEventParameterViewModel>(_eventParameterViewModels);
        }
        /// <summary>
        /// The command argument is the parameter list, and its values are projected in the same
        /// order before the event service is awaited.
        /// </summary>
        private async void FireEvent(IEnumerable<IEventParameterViewModel> parameterValues)
        {
            var values = parameterValues.Select(viewmodel => viewmodel.Value).ToList();
            await _eventService.FireEvent(Event, values);
        }

#endregion
    }
}
