/*
 * Backs an event picker. The user filters and selects one of the model's events, then adds it to a
 * list of displayed event view models built by a factory; entries can be removed one at a time or
 * all at once. The available events are read from the model service at construction and replaced
 * on each ModelUpdated until Dispose unsubscribes. Every change to the displayed list raises
 * CanExecuteChanged on the remove-all command, so its enabled state follows the list count.
 * Persistent state is read and written through EventViewModelPersistency.
 */
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Model.Event;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Ui.Persistency;
using Jaldanex.Guide.Ui;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using Jaldanex.Guide.Ui.Controls;

namespace Jaldanex.Guide.Monitor.Ui.Events.ViewModels
{
    public class EventComponentViewModel : BindableBase, IEventComponentViewModel
    {
        private readonly IModelService _modelService;
        private readonly IDisplayedEventViewModelFactory _displayedEventViewModelFactory;
        private DelegateCommand _removeAllDisplayedEventsCommand;
        private ObservableCollection<IDisplayedEventViewModel> _internalDisplayedEvents;
        private Event _selectedEvent;
        private IEnumerable<Event> _availableEvents;
        private string _filterText;

        public ICommand AddDisplayedEventCommand { get; private set; }
        public ICommand RemoveDisplayedEventCommand { get; private set; }
        public ICommand RemoveAllDisplayedEventsCommand { get; private set; }
        public ReadOnlyObservableCollection<IDisplayedEventViewModel> DisplayedEvents { get; private set; }

        public IEnumerable<Event> AvailableEvents
        {
            get { return _availableEvents; }

            internal set
            {
                // Assigning the same collection again is skipped, so sorting and change
                // notification happen only for a new instance.
                if (Equals(_availableEvents, value))
                {
                    return;
                }

                var comparer = new DefaultStringComparer(o => ((Event)o).Name);
                // When WPF's default view of the collection is a ListCollectionView, the sort is
                // set on that view and the collection itself stays unsorted. That view is shared
                // by every binding to the same collection. Otherwise the value is replaced by a
                // sequence sorted by Name.
                var view = CollectionViewSource.GetDefaultView(value) as ListCollectionView;
                if (view != null)
                {
                    view.CustomSort = comparer;
                }
                else 
                {
                    value = value.OrderBy(o => o.Name, comparer);
                }

                SetProperty(ref _availableEvents, value);
            }
        }

        public Event SelectedEvent
        {
            get { return _selectedEvent; }
            set 
            { 
                SetProperty(ref _selectedEvent, value); 
            }
        }

        public string FilterText
        {
            // With an event selected and no text stored yet, the getter stores that event's name
            // as the filter text, so later reads keep that name even if a different event is
            // selected. With no selection it returns the stored text, which may be null.
            get { return SelectedEvent == null ? _filterText : _filterText ?? (_filterText = SelectedEvent.Name); }
            set { SetProperty(ref _filterText, value); }
        }

        public EventComponentViewModel(IModelService modelService, IDisplayedEventViewModelFactory displayedEventViewModelFactory)
        {
            _modelService = modelService;
            _displayedEventViewModelFactory = displayedEventViewModelFactory;

            // _modelService must be assigned before CreateAvailableEvents reads it, and the model
            // subscription comes last, after every command and collection exists.
            AddDisplayedEventCommand = new DelegateCommand(AddDisplayedEvent);
            RemoveDisplayedEventCommand = new DelegateCommand<IDisplayedEventViewModel>(RemoveDisplayedEvent);
            RemoveAllDisplayedEventsCommand = CreateRemoveAllDisplayedEventsCommand();
            AvailableEvents = CreateAvailableEvents();
            DisplayedEvents = CreateDisplayedEvents();
            _modelService.ModelUpdated += OnModelUpdated;
        }

        private void OnModelUpdated(object sender, object eventArgs)
        {
            // The new event collection goes through the AvailableEvents setter, which sorts it
            // there.
            AvailableEvents = _modelService.Model.Events;
        }

        private ICommand CreateRemoveAllDisplayedEventsCommand()
        {
            // The command is kept in a field because every add, remove and clear has to call
            // RaiseCanExecuteChanged on it.
            _removeAllDisplayedEventsCommand = new DelegateCommand(RemoveAllDisplayedEvents, CanRemoveAllDisplayedEvents);            
            return _removeAllDisplayedEventsCommand;
        }

        private IEnumerable<Event> CreateAvailableEvents()
        {
            // Before a model is loaded, the picker gets an empty sequence instead of reading
            // Model.
            if (!_modelService.ModelIsLoaded)
            {
                return Enumerable.Empty<Event>();
            }

            return _modelService.Model.Events;
        }

        private ReadOnlyObservableCollection<IDisplayedEventViewModel> CreateDisplayedEvents()
        {
            // Only this inner collection is changed; the view sees it through the read-only
            // wrapper, which passes its change notifications on.
            _internalDisplayedEvents = new ObservableCollection<IDisplayedEventViewModel>();
            return new ReadOnlyObservableCollection<IDisplayedEventViewModel>(_internalDisplayedEvents);
        }

        private bool CanRemoveAllDisplayedEvents()
        {
            return DisplayedEvents.Count > 0;
        }

        private void AddDisplayedEvent()
        {
            // Does nothing without a selection; after adding, the selection is cleared so the
            // picker is ready for the next event.
            if (SelectedEvent == null)
            {
                return;
            }

            AddEventToDisplayed(SelectedEvent);
            SelectedEvent = null;
        }

        public void AddEventToDisplayed(Event eventToAdd)
        {
            var newDisplayedEvent = _displayedEventViewModelFactory.Create(eventToAdd);
            AddDisplayedViewModel(newDisplayedEvent);
        }

        /// <summary>
        /// Passes the parameter values and whether to open the parameter view on to the factory;
        /// both overloads end in AddDisplayedViewModel.
        /// </summary>
        public void AddEventToDisplayed(Event eventToAdd, IEnumerable<object> parameterValues, bool openParameterView)
        {
            var newDisplayedEvent = _displayedEventViewModelFactory.Create(eventToAdd, parameterValues, openParameterView);
            AddDisplayedViewModel(newDisplayedEvent);
        }

        private void AddDisplayedViewModel(IDisplayedEventViewModel displayedEventViewModel)
        {
            _internalDisplayedEvents.Add(displayedEventViewModel);
            _removeAllDisplayedEventsCommand.RaiseCanExecuteChanged();
        }

        private void RemoveDisplayedEvent(IDisplayedEventViewModel displayedEvent)
        {
            _internalDisplayedEvents.Remove(displayedEvent);
            _removeAllDisplayedEventsCommand.RaiseCanExecuteChanged();
        }

        private void RemoveAllDisplayedEvents()
        {
            _internalDisplayedEvents.Clear();            
            _removeAllDisplayedEventsCommand.RaiseCanExecuteChanged();
        }          

        //
        // Filter
        //
        public FilteredComboBox.ItemFilterDelegate IsItemFilteredPredicate
        {
            get { return IsItemFiltered; }
        }

        /// <summary>
        /// Returns true when the item stays in the list: a null or empty filter keeps every item,
        /// and anything that is not an Event is hidden.
        /// </summary>
        private bool IsItemFiltered(object item, string filterText)
        {
            if (string.IsNullOrEmpty(filterText))
            {
                return true;
            }

            var evt = item as Event;
            if (evt == null)
            {
                return false;
            }

            return DoesFilterTextMatch(filterText, evt);
        }

        private bool DoesFilterTextMatch(string filterText, Event evt)
        {
            // Case-insensitive substring test in the current culture; for example, the filter
            // "temp" keeps an event named "EngineTemperature".
            return evt.Name.IndexOf(filterText, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }       
        
        //
        // Persistency
        //
        public Type DataType
        {
            get { return EventViewModelPersistency.DataType; }
        }

        /// <summary>
        /// EventViewModelPersistency reads the state into this instance; DataType tells callers
        /// which type the state object has.
        /// </summary>
        public void RestorePersistentState(object persistencyState)
        {
            EventViewModelPersistency.Load(persistencyState, this);
        }

        public object CreatePersistentState()
        {
            return EventViewModelPersistency.Save(this);
        }

        //
        // Disposable
        //
        public void Dispose()
        {
            // Removes the only subscription this object makes, so the model service no longer
            // calls OnModelUpdated after disposal.
            _modelService.ModelUpdated -= OnModelUpdated;
        }      
    }
}
