/*
 * Presents one Event together with a read-only list of its parameter view models and a command
 * that fires the event through the event service. When the command runs, it receives the parameter
 * view models as its argument, reads their current values in that order, and passes the resulting
 * list to IEventService.FireEvent. The parameter panel starts expanded only when the caller asks
 * for it and at least one parameter exists.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Model.Event;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Ui.Values.ViewModels;
using Jaldanex.Guide.Utilities;
using Prism.Commands;
using Prism.Mvvm;

namespace Jaldanex.Guide.Monitor.Ui.Events.ViewModels
{
    public class DisplayedEventViewModel : BindableBase, IDisplayedEventViewModel
    {
        public Event Event { get; private set; }
        public ICommand FireEventCommand { get; private set; }

        public ReadOnlyObservableCollection<IEventParameterViewModel> Parameters { get; private set; }
        private readonly IEventService _eventService;

        private bool _parameterViewOpen;

        private ObservableCollection<IEventParameterViewModel> _eventParameterViewModels;

        public bool IsParameterViewExpanded
        {
            get { return _parameterViewOpen; }
            set { SetProperty(ref _parameterViewOpen, value); }
        }

        public DisplayedEventViewModel(Event theEvent, IEnumerable<IEventParameterViewModel> parameters, IEventService eventService)
            : this(theEvent, parameters, eventService, false)
        {
        }

        /// <summary>
        /// eventService must not be null, or Precondition rejects it. theEvent is stored without
        /// any check, and parameters is copied once into a private collection.
        /// </summary>
        public DisplayedEventViewModel(Event theEvent, IEnumerable<IEventParameterViewModel> parameters, IEventService eventService, bool openParameterView)
        {
            Precondition.IsNotNull(eventService, "eventService");
            _eventService = eventService;

            Event = theEvent;
            Parameters = CreateParameters(parameters);
            // The command's argument supplies the parameter view models, so the values are read
            // when the command executes, not when the view model is built.
            FireEventCommand = new DelegateCommand<IReadOnlyList<IEventParameterViewModel>>(FireEvent);
            // For example, openParameterView true with zero parameters gives false, so an empty
            // panel is never opened.
            IsParameterViewExpanded = openParameterView && Parameters.Any();
        }

        private ReadOnlyObservableCollection<IEventParameterViewModel> CreateParameters(IEnumerable<IEventParameterViewModel> parameters)
        {
            // The writable collection is kept, and the returned read-only wrapper reflects any
            // change made to it.
            _eventParameterViewModels = new ObservableCollection<IEventParameterViewModel>(parameters);

            return new ReadOnlyObservableCollection<IEventParameterViewModel>(_eventParameterViewModels);
        }

        /// <summary>
        /// The values are copied into a list before the await, so later edits do not change what
        /// was sent. Because the method is async void, the command returns before FireEvent
        /// completes.
        /// </summary>
        private async void FireEvent(IEnumerable<IEventParameterViewModel> parameterValues)
        {
            List<ModelValue> values = parameterValues.Select(viewmodel => viewmodel.Value).ToList();           
            await _eventService.FireEvent(Event, values);
        }
    }
}
