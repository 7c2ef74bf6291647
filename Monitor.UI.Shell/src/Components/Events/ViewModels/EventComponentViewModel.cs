/*
 * View model of an events watchlist panel. It offers the loaded model's events as choices, sorted
 * by name, and keeps the events the user picked as displayed view models built by a factory. Each
 * add or remove refreshes the can-execute state of the remove-all and export commands and raises
 * WatchlistChanged. When the model service reports an update, all displayed events are removed and
 * the choices rebuilt. Saved state is written and read through EventViewModelPersistency, and
 * export goes through the watchlist controller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Model.Event;
using Event = Jaldanex.Guide.Monitor.Model.Event;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Ui.Docking;
using Jaldanex.Guide.Monitor.Ui.Persistency;
using Jaldanex.Guide.Monitor.Ui.Watchlist;
using Jaldanex.Guide.Ui;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using Prism.Commands;
using Prism.Mvvm;

namespace Jaldanex.Guide.Monitor.Ui.Components.Events.ViewModels
{
    internal class EventComponentViewModel 
        : ViewModel, IEventComponentViewModel, IPersistency, IWatchlistPersistency
    {
        private readonly IModelService _modelService;
        private readonly IEventSelector _eventSelector;
        private readonly IDisplayedEventViewModelFactory _displayedEventViewModelFactory;
        private DelegateCommand _removeAllDisplayedEventsCommand;
        private DelegateCommand _exportAllDisplayedEventItemsCommand;
        private ObservableCollection<IDisplayedEventViewModel> _internalDisplayedEvents;
        private IEnumerable<Event.Event> _availableEvents;
        private IList<IDisplayedEventViewModel> _selectionSet;
        private IPersistentWatchlistController _persistencyWatchlistController;
        private string _contentId;

        public event EventHandler WatchlistChanged;

#region Properties
        public ICommand AddEventsCommand { get; }
        public ICommand RemoveDisplayedEventCommand { get; }
        public ICommand RemoveAllDisplayedEventsCommand { get; }
        public ICommand RemoveSelectedCommand { get; }
        public ICommand ExportAllDisplayedEventItemsCommand { get; }

        public ReadOnlyObservableCollection<IDisplayedEventViewModel> DisplayedEvents { get; }

        /// <summary>
        /// Sorts by Name in one of two ways. If WPF gives a ListCollectionView for the sequence,
        /// the sort is set on that shared default view and the sequence stays as given. Otherwise
        /// the sequence is wrapped in an OrderBy.
        /// </summary>
        public IEnumerable<Event.Event> AvailableEvents
        {
            get { return _availableEvents; }
            internal set
            {
                // Checked before sorting because OrderBy would produce a new object, which
                // SetProperty would always treat as a change.
                if (Equals(_availableEvents, value))
                {
                    return;
                }

                var nameComparer = new DefaultStringComparer(o => ((Event.Event)o).Name);
                var sortableView = CollectionViewSource.GetDefaultView(value) as ListCollectionView;

                if (sortableView != null)
                {
                    sortableView.CustomSort = nameComparer;
                }
                else
                {
                    value = value.OrderBy(o => o.Name, nameComparer);
                }

                SetProperty(ref _availableEvents, value);
            }
        }

        /// <summary>
        /// Filled by the view with the selected rows; RemoveSelected enumerates it, so it must be
        /// non-null when that command runs.
        /// </summary>
        public IList<IDisplayedEventViewModel> SelectionSet
        {
            get { return _selectionSet; }
            set { _selectionSet = value; }
        }

#endregion
#region Structors

        public EventComponentViewModel(IModelService modelService, IEventSelector eventSelector, IDisplayedEventViewModelFactory displayedEventViewModelFactory, IPersistentWatchlistController persistencyWatchlistController, string contentId)
        {
            _modelService = modelService;
            _eventSelector = eventSelector;
            _displayedEventViewModelFactory = displayedEventViewModelFactory;
            _persistencyWatchlistController = persistencyWatchlistController;
            _contentId = contentId;

            AddEventsCommand = new DelegateCommandAsync<object>(AddEvents);
            RemoveDisplayedEventCommand = new DelegateCommand<IDisplayedEventViewModel>(RemoveDisplayedEvent);
            // The helper also stores the command in a field, so add and remove can raise its
            // CanExecuteChanged.
            RemoveAllDisplayedEventsCommand = CreateRemoveAllDisplayedEventsCommand();
            RemoveSelectedCommand = new DelegateCommand(RemoveSelected);
            _exportAllDisplayedEventItemsCommand = new DelegateCommand(ExportWatchlistToFile, CanExport);
            ExportAllDisplayedEventItemsCommand = _exportAllDisplayedEventItemsCommand;

            AvailableEvents = CreateAvailableEvents();
            DisplayedEvents = CreateDisplayedEvents();

            // Subscribed last, once _internalDisplayedEvents exists, because OnModelUpdated clears
            // it.
            _modelService.ModelUpdated += OnModelUpdated;
        }

#endregion
#region Methods

        /// <summary>
        /// Each row is removed on its own, so each one raises its own notifications.
        /// </summary>
        private void RemoveSelected()
        {
            foreach (var eventParameterValue in SelectionSet)
            {
                RemoveDisplayedEvent(eventParameterValue);
            }
        }

        /// <summary>
        /// Already displayed events are not filtered out, so one event can appear in several rows.
        /// </summary>
        private void AddEvents(object anchor)
        {
            var eventsToAdd = _eventSelector.ShowAndSelect(AvailableEvents, anchor);
            foreach (var eventToAdd in eventsToAdd)
            {
                AddEventToDisplayed(eventToAdd);
            }
        }

        private void OnModelUpdated(object sender, EventArgs e)
        {
            RemoveAllDisplayedEvents();
            AvailableEvents = CreateAvailableEvents();
        }

        private ICommand CreateRemoveAllDisplayedEventsCommand()
        {
            _removeAllDisplayedEventsCommand = new DelegateCommand(RemoveAllDisplayedEvents, CanRemoveAllDisplayedEvents);

            return _removeAllDisplayedEventsCommand;
        }

        /// <summary>
        /// Without a loaded model the choices are empty, and Model is not accessed.
        /// </summary>
        private IEnumerable<Event.Event> CreateAvailableEvents()
        {
            return !_modelService.ModelIsLoaded ? Enumerable.Empty<Event.Event>() : _modelService.Model.Events;
        }

        private ReadOnlyObservableCollection<IDisplayedEventViewModel> CreateDisplayedEvents()
        {
            _internalDisplayedEvents = new ObservableCollection<IDisplayedEventViewModel>();

            return new ReadOnlyObservableCollection<IDisplayedEventViewModel>(_internalDisplayedEvents);
        }

        private bool CanRemoveAllDisplayedEvents()
        {
            return DisplayedEvents.Count > 0;
        }

        public void AddEventToDisplayed(Event.Event eventToAdd)
        {
            var displayedEventViewModel = _displayedEventViewModelFactory.Create(eventToAdd);
            AddDisplayedViewModel(displayedEventViewModel);
        }

        /// <summary>
        /// Same as the overload above, but the factory also receives initial parameter values and
        /// the openParameterView flag.
        /// </summary>
        public void AddEventToDisplayed(Event.Event eventToAdd, IEnumerable<object> parameterValues, bool openParameterView)
        {
            var displayedEventViewModel = _displayedEventViewModelFactory.Create(eventToAdd, parameterValues, openParameterView);
            AddDisplayedViewModel(displayedEventViewModel);
        }

        /// <summary>
        /// Shared by both add overloads, so every addition notifies the commands and the watchlist
        /// the same way.
        /// </summary>
        private void AddDisplayedViewModel(IDisplayedEventViewModel displayedEventViewModel)
        {
            _internalDisplayedEvents.Add(displayedEventViewModel);
            _removeAllDisplayedEventsCommand.RaiseCanExecuteChanged();
            _exportAllDisplayedEventItemsCommand.RaiseCanExecuteChanged();
            WatchlistChanged.Raise(this, EventArgs.Empty);
        }

        /// <summary>
        /// If the view model is not displayed, Remove changes nothing, but the notifications are
        /// still raised.
        /// </summary>
        private void RemoveDisplayedEvent(IDisplayedEventViewModel displayedEvent)
        {
            _internalDisplayedEvents.Remove(displayedEvent);
            _removeAllDisplayedEventsCommand.RaiseCanExecuteChanged();
            _exportAllDisplayedEventItemsCommand.RaiseCanExecuteChanged();
            WatchlistChanged.Raise(this, EventArgs.Empty);
        }

        private void RemoveAllDisplayedEvents()
        {
            _internalDisplayedEvents.Clear();
            _removeAllDisplayedEventsCommand.RaiseCanExecuteChanged();
            _exportAllDisplayedEventItemsCommand.RaiseCanExecuteChanged();
            WatchlistChanged.Raise(this, EventArgs.Empty);
        }
        public void ExportWatchlistToFile()
        {
            _persistencyWatchlistController.ExportDisplayedItemsToFile("EventItems.xml", Resources.ExportEventsWatchlistFileDialogTitle, this, _contentId);
        }

        /// <summary>
        /// Export is enabled only while at least one event is displayed.
        /// </summary>
        public bool CanExport()
        {
            return !DisplayedEvents.IsEmpty();
        }

        public Type DataType
        {
            get { return EventViewModelPersistency.DataType; }
        }

        public void RestorePersistentState(object persistencyState)
        {
            EventViewModelPersistency.Load(persistencyState, this, _persistencyWatchlistController);
        }

        public object CreatePersistentState()
        {
            return EventViewModelPersistency.Save(this);
        }

        /// <summary>
        /// Only unhooks the model-service event; displayed events stay in the collection.
        /// </summary>
        public void Dispose()
        {
            _modelService.ModelUpdated -= OnModelUpdated;
        }

#endregion

    }
}
