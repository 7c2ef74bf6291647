/*
 * Wraps one model event for display and editing, and keeps an observable list of parameter view
 * models in step with the event's Parameters collection. The constructor registers for parameter
 * collection changes through NotificationService, builds the initial parameter view models, and
 * subscribes to namespace renames in the project so that FullNamespaceName is re-announced.
 * Collection-change notifications are queued onto the dispatcher before the list is touched.
 * Removals dispose their view models, move the selection to a nearby row and collapse the row when
 * no parameters remain. Dispose reverses the registration and disposes every parameter view model,
 * so it must be called to release them.
 */
using Jaldanex.Guide.Reactive;
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Notification;
using Jaldanex.Guide.Studio.Model.Reactive;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Utilities;
using Jaldanex.Guide.Ui.Behaviors;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    /// <summary>
    /// ViewModel for an event. This includes events as they are used within components and as part of the static tree structure.
    /// </summary>
    internal class EventViewModel : ObserverViewModel, IRequestCellEdit
    {
        #region Fields

        private readonly IDispatcher _dispatcher;
        private readonly IRenameController _renameController;
        private readonly IEventService _eventService;
        private ObservableCollection<EventParameterViewModel> _eventParameters;
        private bool _isExpanded;
        private bool _isEditable;
        private EventParameterViewModel _selectedEventParameter;
        private RenameableViewModel _nameEditor;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Returns the <see cref="IProjectContext"/> of this <see cref="EventViewModel"/>
        /// </summary>
        public IProjectContext ProjectContext { get; }

        public IEnumerable ContextMenu { get; set; }

        public FocusTrigger FocusTrigger { get; }

        public RenameableViewModel NameEditor
        {
            get => _nameEditor;
            set => SetProperty(ref _nameEditor, value);
        }

        public EventGroupEditorViewModel EventGroupEditor { get; }

        /// <summary>
        /// Actual model part providing all information for this EventViewModel
        /// </summary>
        public IEvent Event { get; }

        /// <summary>
        /// list of parameters for this event
        /// </summary>
        public ObservableCollection<EventParameterViewModel> EventParameters
        {
            get => _eventParameters;
            private set => SetProperty(ref _eventParameters, value);
        }

        /// <summary>
        /// Indicates whether the parameters of the event are shown in view
        /// </summary>
        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }

        /// <summary>
        /// Indicates whether modifications to event properties are ok.
        /// </summary>
        public bool IsEditable
        {
            get => _isEditable;
            set => SetProperty(ref _isEditable, value);
        }

        /// <summary>
        /// Convenience property to retrieve the selected event parameter.
        /// </summary>
        public EventParameterViewModel SelectedEventParameter
        {
            get => _selectedEventParameter;
            set => SetProperty(ref _selectedEventParameter, value);
        }

        /// <summary>
        /// Returns the fully qualified namespace of the <see cref="EventViewModel"/>
        /// </summary>
        public string FullNamespaceName => Event.GetNamespace().ToFullName(ProjectContext);

        public IEnumerable<IMenuItemViewModel> CreateEventParameterCommands { get; set; }

        public CellEditTrigger CellEditTrigger { get; }

        #endregion Properties

        public EventViewModel(
            IEvent eventItem,
            IProjectContext projectContext,
            IEventService eventService,
            IDispatcher dispatcher,
            IRenameController renameController)
        {
            Event = eventItem;
            ProjectContext = projectContext;
            _eventService = eventService;
            _dispatcher = dispatcher;
            _renameController = renameController;
            // Set through the field rather than the property, so no change notification is raised
            // during construction.
            _isEditable = true;

            // The trigger is given this instance as its IRequestCellEdit, and
            // RequestParameterRename sends edit requests through it.
            CellEditTrigger = new CellEditTrigger(this);
            EventGroupEditor = new EventGroupEditorViewModel();
            FocusTrigger = new FocusTrigger();

            // The first two arguments pair an old and a new source: null followed by Event
            // attaches OnEventParametersChanged to Event.Parameters, and Dispose passes them in
            // reverse order to detach it.
            NotificationService.Register(
                null,
                Event,
                e => e.Parameters,
                OnEventParametersChanged);

            // Builds the starting view models; after this, changes arrive only through
            // OnEventParametersChanged.
            InitEventParameters(Event);

            InitSubscriptions();
        }

        public override void Dispose()
        {
            // Mirrors the constructor's registration with the sources swapped, so the handler no
            // longer reaches a disposed instance.
            NotificationService.Register(
                Event,
                null,
                e => e.Parameters,
                OnEventParametersChanged);

            DisposeEventParameters();

            base.Dispose();
        }

        public void SetSelectedParameter(IEventParameter eventParam)
        {
            // Matches on the model parameter's Equals; if nothing matches, FirstOrDefault returns
            // null and the selection is cleared.
            SelectedEventParameter = EventParameters.FirstOrDefault(p => p.Parameter.Equals(eventParam));
        }

        private void SetSelectedParameter(int index)
        {
            if (EventParameters.Count == 0)
            {
                SelectedEventParameter = null;
                return;
            }

            // The index is clamped to the last row. For example, after a removal at index 3 leaves
            // 3 parameters, Math.Min(3, 2) selects index 2, which keeps the selection near the
            // removed row.
            SelectedEventParameter = EventParameters[Math.Min(index, EventParameters.Count - 1)];
        }

        private void OnEventParametersChanged(
            object sender,
            NotifyCollectionChangedEventArgs args)
        {
            // The change is applied later on the dispatcher, so EventParameters is only modified
            // there. The captured args describe the model at the time the change was raised.
            _dispatcher.InvokeAsync(() =>
            {
                switch (args.Action)
                {
                    // Replace is handled as a removal of the old items followed by an insertion of
                    // the new ones at NewStartingIndex.
                    case NotifyCollectionChangedAction.Replace:
                    case NotifyCollectionChangedAction.Remove:
                        RemoveOldParameters(args.OldItems, args.OldStartingIndex);
                        if (args.Action == NotifyCollectionChangedAction.Replace)
                        {
                            AddNewParameters(args.NewItems, args.NewStartingIndex);
                        }

                        break;

                    case NotifyCollectionChangedAction.Add:
                        AddNewParameters(args.NewItems, args.NewStartingIndex);
                        break;

                    case NotifyCollectionChangedAction.Move:
                        break;

                    case NotifyCollectionChangedAction.Reset:
                        // Removes and disposes every current parameter view model through
                        // ClearParameters.
                        ClearParameters();
                        break;
                }
            });
        }

        private void ClearParameters()
        {
            // ToList takes a snapshot, so removing items inside RemoveParameterViewModels does not
            // change the sequence being iterated.
            RemoveParameterViewModels(EventParameters.ToList());
        }

        private void AddNewParameters(IList parameters, int startingIndex)
        {
            // Items are inserted one after another from startingIndex; two new parameters at index
            // 1 land at 1 and 2. Insert throws if the index is negative or greater than Count, so
            // the index must match the view list's layout.
            var index = startingIndex;
            foreach (var eventParameter in parameters.Cast<IEventParameter>())
            {
                var viewModel = CreateEventParameterViewModel(eventParameter);
                EventParameters.Insert(index, viewModel);
                index++;
            }
        }

        private void RemoveOldParameters(IList parameters, int oldStartingIndex)
        {
            // View models are found by their model parameter rather than by position. The list is
            // materialized before any removal happens.
            var viewModels = EventParameters
                .Where(p => parameters.Contains(p.Parameter))
                .ToList();

            RemoveParameterViewModels(viewModels);

            // Selects whatever now sits at the old position, clamped by SetSelectedParameter(int).
            SetSelectedParameter(oldStartingIndex);
        }

        private void RemoveParameterViewModels(IEnumerable<EventParameterViewModel> viewModels)
        {
            foreach (var viewModel in viewModels)
            {
                EventParameters.Remove(viewModel);
                viewModel.Dispose();
            }

            // With nothing left to show, the parameter area is collapsed.
            if (EventParameters.Count == 0)
            {
                IsExpanded = false;
            }
        }

        private void InitEventParameters(IEvent theEvent)
        {
            // On the first call EventParameters is still null and nothing is disposed; on later
            // calls the old view models are released before they are replaced.
            DisposeEventParameters();

            EventParameters = new ObservableCollection<EventParameterViewModel>(
                theEvent.Parameters.Select(CreateEventParameterViewModel));
        }

        private void DisposeEventParameters()
        {
            if (EventParameters == null)
            {
                return;
            }

            foreach (var viewModel in EventParameters)
            {
                viewModel.Dispose();
            }
        }

        /// <summary>
        /// Each parameter view model shares this instance's context, service, dispatcher and rename
        /// controller, and gets the owning Event.
        /// </summary>
        private EventParameterViewModel CreateEventParameterViewModel(
            IEventParameter parameter)
        {
            return new EventParameterViewModel(
                ProjectContext,
                _eventService,
                Event,
                parameter,
                _renameController,
                _dispatcher);
        }

        public void RequestParameterRename(EventParameterViewModel viewModel)
        {
            // Asks the view, through CellEditTrigger, to start editing cell 0 of the row bound to
            // viewModel.
            CellEditTrigger.RequestCellEdit(viewModel, 0);
        }

        private void InitSubscriptions()
        {
            // Without a project context there is no model to observe, so FullNamespaceName is
            // never re-announced.
            if (ProjectContext == null)
            {
                return;
            }

            // Clears earlier subscriptions so that repeated calls do not stack handlers.
            RemoveAllSubscriptions();
            // Reacts to a Name change on any namespace in the project, not just this event's
            // namespace, so a parent namespace rename also refreshes the full name.
            var projectRenameEvents = ProjectContext.Project.OnModelChanged().WherePropertyChanged<INamespace>(nameof(INamespace.Name));
            AddSubscription(projectRenameEvents.Subscribe(UpdateNamespaceName));
        }

        private void UpdateNamespaceName()
        {
            // Only raises the notification; the value is recomputed from the model when the
            // binding reads it.
            OnPropertyChanged(nameof(FullNamespaceName));
        }
    }
}
