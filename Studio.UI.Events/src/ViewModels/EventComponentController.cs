/*
 * Drives an events list view model: it builds a virtual list of event items for a namespace
 * according to the namespace filter mode and wraps it in a collection view that keeps only events
 * whose names match the filter query. It keeps selection, focus, editability and name highlighting
 * in step with that view. Per-item setup wires a rename editor, an event group editor, a context
 * menu and parameter-creation commands to model actions run through the event service. Create,
 * delete, copy, paste and move commands change the model first, then select or focus the affected
 * item. InitFilteredEvents has to run before the lookup, refresh and selection methods, because
 * they read the VirtualEventList and FilteredEvents it assigns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Service;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Namespaces.ViewModels;
using Jaldanex.Guide.Studio.StandardTypes;
using Jaldanex.Guide.Studio.TaskManager;
using Jaldanex.Guide.Studio.TypeSystem;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench.Services;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Misc;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;
using static Jaldanex.Guide.Studio.Model.Actions.ExecutionMode;
using static Jaldanex.Guide.Studio.StandardTypes.TypeExtensions;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    /// <summary>
    /// With the non-shared creation policy, MEF gives each importer its own controller instance
    /// rather than one shared instance.
    /// </summary>
    [Export(typeof(IEventComponentController))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    class EventComponentController : IEventComponentController
    {
        /// <summary>
        /// Services injected by MEF; the controller holds no other state, and all list and
        /// selection state lives on the view models passed into each method.
        /// </summary>
        private readonly IEventService _eventService;
        private readonly IModelElementService _modelElementService;
        private readonly ICopyPasteService _copyPasteService;
        private readonly ITaskManager _taskManager;
        private readonly IMenuFactory _menuFactory;
        private readonly IDispatcher _dispatcher;
        private readonly IRenameController _renameController;
        private readonly INavigationController _navigationController;
        private readonly Studio.Core.UseCases.IUseCaseFactory _useCaseFactory;

        /// <summary>
        /// MEF calls this constructor and supplies every dependency from its exports.
        /// </summary>
        [ImportingConstructor]
        public EventComponentController(IEventService eventService, IModelElementService modelElementService, ICopyPasteService copyPasteService,
            ITaskManager taskManager, IMenuFactory menuFactory, IDispatcher dispatcher, IRenameController renameController,
            INavigationController navigationController, Studio.Core.UseCases.IUseCaseFactory useCaseFactory)
        {
            _eventService = eventService;
            _taskManager = taskManager;
            _dispatcher = dispatcher;
            _modelElementService = modelElementService;
            _copyPasteService = copyPasteService;
            _menuFactory = menuFactory;
            _renameController = renameController;
            _useCaseFactory = useCaseFactory;
            _navigationController = navigationController;
        }

        /// <summary>
        /// Starts from the project's root namespace; the namespace filter mode in
        /// SetNamespaceFilter decides whether subnamespaces or only the root's own events are
        /// listed.
        /// </summary>
        public void Init(EventComponentViewModel viewModel)
        {
            InitFilteredEvents(viewModel, viewModel.ProjectContext.Project.RootNamespace);
        }

        /// <summary>
        /// Wires one event's item view model; the component view model may be null, in which case
        /// no highlight parts are set, rename requests do nothing and the item is treated as not
        /// multi-selecting.
        /// </summary>
        public void Init(VirtualEventListItem listItem, EventViewModel viewModel, EventComponentViewModel componentViewModel)
        {
            var projectContext = viewModel.ProjectContext;
            var evt = viewModel.Event;
            // The sibling-name lambda reads the namespace's current events each time it is called,
            // so the rename editor checks against the live set of names rather than a snapshot
            // taken here.
            viewModel.NameEditor = new RenameableViewModel(evt, evt, projectContext,
                () => evt?.GetNamespace().Events.Items ?? Enumerable.Empty<INamedElement>(),
                _renameController, _dispatcher)
            {
                Name = evt.Name,
                NameHighlightParts = componentViewModel?.FilterQuery?.Parts,
                OnRename = (newName) => RenameEvent(viewModel, componentViewModel, newName),
                RequestRename = () => componentViewModel?.RequestRename(listItem),
                Parent = viewModel
            };
            // The group editor is offered every event group in the project, preselected with the
            // event's current group; ChangeGroup runs when the user picks another.
            viewModel.EventGroupEditor.EventGroups = viewModel.ProjectContext.Project.EventGroups.Items;
            viewModel.EventGroupEditor.SelectedEventGroup = evt.EventGroup;
            viewModel.EventGroupEditor.ChangeEventGroup = () => ChangeGroup(viewModel);
            viewModel.ContextMenu = _menuFactory.CreateMenu("events-contextmenu", viewModel);
            viewModel.CreateEventParameterCommands = CreateEventParameterCommands(viewModel);
            // Items start non-editable while the component is multi-selecting, matching what
            // UpdateEditable applies to already loaded items.
            UpdateEditable(viewModel, componentViewModel?.IsMultiSelecting ?? false);
        }

        /// <summary>
        /// Only loaded items are touched, because an unloaded item has no Data yet; such items pick
        /// up the flag in the per-item Init, which reads IsMultiSelecting itself.
        /// </summary>
        public void UpdateEditable(EventComponentViewModel componentViewModel)
        {
            if (componentViewModel?.VirtualEventList == null) return;
            bool isMultiSelecting = componentViewModel.IsMultiSelecting;
            foreach (var virtualList in componentViewModel.VirtualEventList)
            {
                if (!virtualList.IsLoaded) continue;
                UpdateEditable(virtualList.Data, isMultiSelecting);
            }
        }

        private void UpdateEditable(EventViewModel eventViewModel, bool isMultiSelecting)
        {
            eventViewModel.IsEditable = !isMultiSelecting;
        }

        /// <summary>
        /// Makes the item current and then requests keyboard focus; if the event has no item in the
        /// list, CurrentEvent becomes null.
        /// </summary>
        private void FocusEvent(EventComponentViewModel viewModel, IEvent evt)
        {
            VirtualEventListItem eventViewModel = GetEventViewModel(viewModel, evt);
            SetFocusedEventViewModel(viewModel, eventViewModel);
            viewModel.RequestFocus();
        }

        private void SetFocusedEventViewModel(EventComponentViewModel viewModel, VirtualEventListItem eventViewModel)
        {
            viewModel.CurrentEvent = eventViewModel;
        }

        /// <summary>
        /// One command instance is shared by all menu items, and the item's CommandParameter
        /// carries the type to create; because Select is lazy, new menu items are built each time
        /// the sequence is enumerated.
        /// </summary>
        private IEnumerable<IMenuItemViewModel> CreateEventParameterCommands(EventViewModel viewModel)
        {
            var eventParameterTypes = viewModel.ProjectContext.TypeManager.GetEventParametersPropertyTypes();
            // The command starts the async parameter creation without awaiting it, so Execute
            // returns before the model action finishes.
            var createParameterCommand = new Prism.Commands.DelegateCommand<IType>(type => CreateEventParameter(viewModel, type).FireAndForget());
            return eventParameterTypes.Select(type => CreateEventParameterMenuItem(type, createParameterCommand));
        }

        private static IMenuItemViewModel CreateEventParameterMenuItem(IType type, System.Windows.Input.ICommand command)
        {
            // A null entry in the type list becomes a menu separator instead of a command item.
            if (type == null) return MenuItemViewModel.Separator;
            return new MenuItemViewModel { Header = type.DefaultName, Command = command, CommandParameter = type };
        }

        /// <summary>
        /// After the parameter is added, the event is expanded and the new parameter selected and
        /// put into rename, so the user can name it immediately.
        /// </summary>
        private async Task CreateEventParameter(EventViewModel viewModel, IType type)
        {
            IEventParameter parameter = await ModelAction.Execute(viewModel.ProjectContext, session => _eventService.AddParameter(session, viewModel.Event, type), Default);
            viewModel.IsExpanded = true;
            viewModel.SetSelectedParameter(parameter);
            viewModel.RequestParameterRename(viewModel.SelectedEventParameter);
        }

        private void ChangeGroup(EventViewModel viewModel)
        {
            IEvent evt = viewModel.Event;
            IEventGroup eventGroup = viewModel.EventGroupEditor.SelectedEventGroup;
            // Picking the group the event already has runs no model action.
            if (Equals(eventGroup, evt.EventGroup)) { return; }
            ModelAction.Execute(viewModel.ProjectContext, session => _eventService.SetEventGroup(session, evt, eventGroup), Default);
        }

        /// <summary>
        /// Re-runs the filter, refreshes name highlighting on loaded items only (unloaded ones get
        /// it in Init), then fixes up the selection.
        /// </summary>
        public void RefreshEvents(EventComponentViewModel viewModel)
        {
            viewModel.FilteredEvents.Refresh();
            // The loaded items are materialised once so highlighting and selection handling work
            // on the same set.
            List<VirtualEventListItem> loadedEvents = viewModel.FilteredEvents.OfType<VirtualEventListItem>().Where(p => p.IsLoaded).ToList();
            foreach (VirtualEventListItem listItem in loadedEvents)
            {
                EventViewModel eventViewModel = listItem.Data;
                SetFilterParts(eventViewModel, viewModel);
            }
            HandleSelection(viewModel, loadedEvents);
        }

        /// <summary>
        /// Worked cases: with nothing visible, the selection is left untouched; with a selection
        /// and an empty filter text, the selection is kept and scrolled to; when the filter text is
        /// non-empty or nothing is selected, the first visible item becomes the sole selection, so
        /// typing a filter jumps to the first match.
        /// </summary>
        private static void HandleSelection(EventComponentViewModel viewModel, IEnumerable<VirtualEventListItem> loadedEvents)
        {
            VirtualEventListItem firstLoadedEvent = loadedEvents.FirstOrDefault();
            if (firstLoadedEvent == null) return;

            if (viewModel.SelectedEvents.Any() && string.IsNullOrEmpty(viewModel.FilterText))
            {
                viewModel.BringSelectionIntoView();
            }
            else
            {
                viewModel.SetSelection(new[] { firstLoadedEvent });
            }
        }

        /// <summary>
        /// Resolves the event the model part belongs to, and if that event's namespace is not
        /// visible under the current selector, makes it the selected namespace before looking the
        /// item up.
        /// </summary>
        public void NavigateToModelPart(IModelPart modelPart, EventComponentViewModel viewModel)
        {
            IEvent element = GetEvent(modelPart);
            if (!viewModel.NamespaceSelector.IsNamespaceVisible(element.GetNamespace()))
            {
                viewModel.SelectedNamespace = element.GetNamespace();
            }

            // The lookup searches the unfiltered VirtualEventList, so an event hidden by the text
            // filter is still found; an event with no item at all makes the method return without
            // changing selection.
            VirtualEventListItem eventViewModel = GetEventViewModel(viewModel, element);
            if (eventViewModel == null) return;
            SetSelectedEventViewModel(viewModel, eventViewModel);
            SetFocusedEventViewModel(viewModel, eventViewModel);
        }

        /// <summary>
        /// Opens the part in a new events component within the workbench that encloses this view
        /// model.
        /// </summary>
        public void OpenInNew(IModelPart modelPart, EventComponentViewModel viewModel)
        {
            IWorkbenchViewModel workbenchView = viewModel.FindTypedViewModel<IWorkbenchViewModel>();
            _navigationController.OpenInNew(modelPart, "studio_events_component", workbenchView);
        }

        public void ResetFilter(EventComponentViewModel viewModel)
        {
            viewModel.FilterText = String.Empty;
        }

        private static IEvent GetEvent(IModelPart modelPart)
        {
            return modelPart.GetNearest<IEvent>();
        }

        /// <summary>
        /// Does nothing when the event has no item in the current list, leaving the existing
        /// selection as it is.
        /// </summary>
        public void SetSelectedEvent(EventComponentViewModel viewModel, IEvent element)
        {
            VirtualEventListItem eventViewModel = GetEventViewModel(viewModel, element);
            if (eventViewModel == null) return;
            SetSelectedEventViewModel(viewModel, eventViewModel);
        }

        /// <summary>
        /// A null item clears the selection; otherwise the item becomes the only selected one and
        /// is scrolled into view.
        /// </summary>
        private static void SetSelectedEventViewModel(EventComponentViewModel viewModel, VirtualEventListItem eventViewModel)
        {
            if (eventViewModel == null)
            {
                viewModel.SetSelection(Enumerable.Empty<VirtualEventListItem>());
                return;
            }
            viewModel.SetSelection(new[] { eventViewModel });
            viewModel.BringSelectionIntoView();
        }

        /// <summary>
        /// Linear search over the whole virtual list by Equals; a null event returns null without
        /// searching.
        /// </summary>
        private static VirtualEventListItem GetEventViewModel(EventComponentViewModel viewModel, IEvent evt)
        {
            if (evt == null) return null;
            return viewModel.VirtualEventList.FirstOrDefault(e => e.Event.Equals(evt));
        }

        /// <summary>
        /// Rebuilds the list, view and selection for the new namespace.
        /// </summary>
        public void SelectNamespace(EventComponentViewModel viewModel, INamespace selectedNamespace)
        {
            InitFilteredEvents(viewModel, selectedNamespace);
        }

        /// <summary>
        /// After a rename, the highlight is recomputed because the new name may match the filter
        /// query differently; focus returns to the list, and scrolling is deferred through the view
        /// model's dispatcher.
        /// </summary>
        private async void RenameEvent(EventViewModel  viewModel, EventComponentViewModel eventComponentViewModel, string newName)
        {
            SetFilterParts(viewModel, eventComponentViewModel);
            eventComponentViewModel.RequestFocus();
            await eventComponentViewModel.Dispatcher.InvokeAsync(() => { eventComponentViewModel.BringSelectionIntoView(); });
        }

        private void SetFilterParts(EventViewModel viewModel, EventComponentViewModel eventComponentViewModel)
        {
            viewModel.NameEditor.NameHighlightParts = eventComponentViewModel.FilterQuery?.Parts;
        }

        /// <summary>
        /// Order matters: the virtual list must be rebuilt before a view is created from it, live
        /// filtering is attached to that new view, and selection then goes to the first item that
        /// passes the filter, or is cleared when none does.
        /// </summary>
        private void InitFilteredEvents(EventComponentViewModel viewModel, INamespace @namespace)
        {
            IProjectContext projectContext = viewModel.ProjectContext;
            SetNamespaceFilter(viewModel, @namespace, projectContext);
            viewModel.FilteredEvents = GetFilteredEvents(viewModel);
            FilterNodes(viewModel.FilteredEvents);
            IEnumerable<VirtualEventListItem> virtualList = viewModel.FilteredEvents.OfType<VirtualEventListItem>();
            SetSelectedEventViewModel(viewModel, virtualList.FirstOrDefault());
            UpdateEditable(viewModel);
        }

        private ICollectionView GetFilteredEvents(EventComponentViewModel viewModel)
        {
            // The view is cast to ListCollectionView, and the filter receives each list item and
            // keeps it only when its event name matches the component's filter query.
            var listView = (ListCollectionView)viewModel.VirtualEventList.CreateView();
            listView.Filter = (virtualItem) => IsTextFiltered(GetEventFromVirtualEventListItem(virtualItem), viewModel);
            return listView;
        }

        /// <summary>
        /// IncludeSubnamespaces builds from the given namespace, AllNameSpaces ignores the given
        /// namespace and builds from the project root, and any other mode lists only the
        /// namespace's direct events, giving an empty list when the namespace is null.
        /// </summary>
        private void SetNamespaceFilter(EventComponentViewModel viewModel, INamespace @namespace, IProjectContext projectContext)
        {
            NamespaceFilter namespaceFilter = viewModel.NamespaceSelector.CurrentNamespaceFilter;
            switch (namespaceFilter)
            {
                case NamespaceFilter.IncludeSubnamespaces:
                    // The controller passes itself to the builder alongside the services, so the
                    // built items are tied to this controller.
                    viewModel.VirtualEventList = EventViewModelListBuilder.Create(@namespace, projectContext, this, _taskManager, _eventService, viewModel, _dispatcher, _renameController);
                    break;
                case NamespaceFilter.AllNameSpaces:
                    viewModel.VirtualEventList = EventViewModelListBuilder.Create(viewModel.ProjectContext.Project.RootNamespace, projectContext, this, _taskManager, _eventService, viewModel, _dispatcher, _renameController);
                    break;
                default:
                    IList<IEvent> events = @namespace?.Events.Items ?? new IEvent[0];
                    viewModel.VirtualEventList = EventViewModelListBuilder.Create(events, projectContext, this, _taskManager, _eventService, viewModel, _dispatcher, _renameController);
                    break;
            }
        }

        private static void FilterNodes(ICollectionView collection)
        {
            // Views that do not support live shaping are left without live filtering.
            if (!(collection is ICollectionViewLiveShaping viewShaping)) return;
            // Live filtering on the item's Event.Name path lets the view re-evaluate the filter
            // when an event's name changes, without a full Refresh.
            viewShaping.LiveFilteringProperties.Add("Event.Name");
            viewShaping.IsLiveFiltering = true;
        }

        /// <summary>
        /// Returns true when the event that the model part belongs to has a name matching the
        /// current filter query.
        /// </summary>
        public bool IsTextFiltered(IModelPart modelPart, EventComponentViewModel viewModel)
        {
            IEvent evt = GetEvent(modelPart);
            return IsTextFiltered(evt, viewModel);
        }

        /// <summary>
        /// True when the part's namespace is visible under the component's current namespace
        /// selector.
        /// </summary>
        public bool IsNamespaceFiltered(IModelPart modelPart, EventComponentViewModel viewModel)
        {
            return viewModel.NamespaceSelector.IsNamespaceVisible(modelPart.GetNamespace());
        }

        private bool IsTextFiltered(IEvent evt, EventComponentViewModel viewModel)
        {
            return FilterUtils.Filter(evt.Name, viewModel.FilterQuery);
        }

        /// <summary>
        /// Filter callbacks receive untyped items; every item in this view is a
        /// VirtualEventListItem, so the cast relies on the list having been built by the list
        /// builder.
        /// </summary>
        private IEvent GetEventFromVirtualEventListItem(object item)
        {
            var viewModel = (VirtualEventListItem)item;
            return viewModel.Event;
        }

        /// <summary>
        /// Creates the event in the selected namespace, selects it on the dispatcher, then waits
        /// for the item's data to load before requesting rename, since the rename works on the
        /// loaded item.
        /// </summary>
        public async Task CreateEventAsync(EventComponentViewModel viewModel)
        {
            IProjectContext projectContext = viewModel.ProjectContext;
            INamespace selectedNamespace = viewModel.SelectedNamespace;
            IEvent currentEvent = await ModelAction.Execute(projectContext, session => _eventService.CreateEvent(session, projectContext, selectedNamespace, null), Default);
            await _dispatcher.InvokeAsync(() => SetSelectedEvent(viewModel, currentEvent));
            VirtualEventListItem selectedItem = GetEventViewModel(viewModel, currentEvent);
            // The method returns without a rename when the new event has no item in the current
            // list.
            if (selectedItem == null) return;
            await selectedItem.GetDataAsync();
            viewModel.RequestRename(selectedItem);
        }

        public async Task DeleteEventAsync(EventComponentViewModel viewModel)
        {
            // The selection is copied into a list before the model action runs, so the delete
            // works on a fixed set of events.
            List<IEvent> eventsToDelete = viewModel.GetSelectedEvents().ToList();
            await ModelAction.Execute(viewModel.ProjectContext, session => _modelElementService.DeleteElements(session, viewModel.ProjectContext, eventsToDelete), FireAndVerifyForChildTypes);
            // Focus goes back to the list once the delete has completed.
            viewModel.RequestFocus();
        }

        public Task CopyEventAsync(EventComponentViewModel viewModel)
        {
            // Single throws unless exactly one event is selected; CanCopy checks the same
            // condition before this runs.
            IEvent selectedEvent = viewModel.GetSelectedEvents().Single();
            return _copyPasteService.Copy(viewModel.ProjectContext, selectedEvent);
        }

        public bool CanPaste(EventComponentViewModel viewModel)
        {
            INamespace selectedNamespace = viewModel.SelectedNamespace;
            // The target predicate accepts clipboard content only when its element type resolves
            // to an event type, and the paste target is the selected namespace.
            var context = new PasteContext
            {
                TargetPredicate = (ctx) => IsEventType(ctx, viewModel.ProjectContext),
                TargetElement = selectedNamespace,
                ProjectContext = viewModel.ProjectContext
            };
            return _copyPasteService.CanPaste(context);
        }

        private static bool IsEventType(CopyContext copyContext, IProjectContext projectContext)
        {
            // The element type is looked up in the project's type manager and then checked with
            // IsEventType.
            IType type = projectContext.TypeManager.FindType(copyContext.ElementType);
            return type.IsEventType();
        }

        /// <summary>
        /// No event-type predicate is set here, so a pasted element that is not an event is ignored
        /// rather than selected.
        /// </summary>
        public async Task PasteEventAsync(EventComponentViewModel viewModel)
        {
            IProjectContext projectContext = viewModel.ProjectContext;
            INamespace selectedNamespace = viewModel.SelectedNamespace;
            var context = new PasteContext
            {
                TargetElement = selectedNamespace,
                ProjectContext = projectContext
            };
            IModelElement pastedModelPart = await _copyPasteService.Paste(context);
            if (!(pastedModelPart is IEvent pastedEvent)) return;
            // Selection is set on the dispatcher first, and FocusEvent then makes the same item
            // current and requests focus.
            await _dispatcher.InvokeAsync(() => SetSelectedEvent(viewModel, pastedEvent));
            FocusEvent(viewModel, pastedEvent);
        }

        public bool CanDeleteEvents(EventComponentViewModel viewModel)
        {
            // Deleting needs at least one selected event; unlike copy, several at once are
            // allowed.
            return viewModel.SelectedEvents.Any();
        }

        public bool CanCopy(EventComponentViewModel viewModel)
        {
            List<IEvent> selectedEvents = viewModel.GetSelectedEvents().ToList();
            // Zero or two or more selected events return false without consulting the copy
            // service.
            if (selectedEvents.Count != 1) return false;
            return _copyPasteService.CanCopy(viewModel.ProjectContext, selectedEvents[0]);
        }

        public bool CanMoveEvents(EventComponentViewModel viewModel, IEnumerable<IEvent> events, INamespace targetNamespace)
        {
            // No dialog anchor is passed, because only CanRun is queried here.
            IChangeNamespaceManager manager = CreateMoveModelPartsManager(viewModel, events, targetNamespace, null);
            return manager.CanRun();
        }

        /// <summary>
        /// Runs the namespace change and returns the parts the manager reports as moved, filtered
        /// down to events.
        /// </summary>
        public async Task<IEnumerable<IEvent>> MoveEventsAsync(EventComponentViewModel viewModel, IEnumerable<IEvent> events, INamespace targetNamespace, IControlAnchor dialogAnchor)
        {
            IChangeNamespaceManager manager = CreateMoveModelPartsManager(viewModel, events, targetNamespace, dialogAnchor);
            await manager.Run();
            return manager.MovedModelParts.OfType<IEvent>();
        }

        /// <summary>
        /// Each call creates a fresh manager from the use-case factory for this view model and
        /// fills in the project, destination and parts before it is used.
        /// </summary>
        private IChangeNamespaceManager CreateMoveModelPartsManager(EventComponentViewModel viewModel, IEnumerable<IEvent> events, INamespace targetNamespace, IControlAnchor dialogAnchor)
        {
            IChangeNamespaceManager manager = _useCaseFactory.CreateUseCaseManager<IChangeNamespaceManager>(viewModel);
            manager.ProjectContext = viewModel.ProjectContext;
            manager.Destination = targetNamespace;
            manager.ModelParts = events;
            manager.DialogAnchor = dialogAnchor;
            return manager;
        }
    }
}
