/*
 * Backs a dockable events panel: it lists events through a virtual list, filters them by text and
 * namespace, and tracks which events the user has selected. Most of the real work goes to an
 * injected controller, which is handed this view model and reads or writes its properties. This
 * covers refreshing, creating, deleting, copying, pasting, moving, namespace selection and
 * editability. Selection arrives through SelectionChangedCommand and goes to SetSelection, which
 * updates SelectedEvents and publishes the new selection to the workbench. The constructor
 * registers services and sets up filter state, then calls the controller's Init, and only after
 * that builds the commands. A small provider class supplies the context menu entries.
 */
using Jaldanex.Guide.Studio.Behavior;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Namespaces.ViewModels;
using Jaldanex.Guide.Studio.Tools;
using Jaldanex.Guide.Studio.UiLibrary;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Regions;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Behaviors;
using Jaldanex.Guide.Ui.Controls;
using Jaldanex.Guide.Ui.Misc;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.Virtualization;
using Jaldanex.Guide.Utilities;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DragEventArgs = Jaldanex.Guide.Studio.Behavior.DragEventArgs;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    internal class EventComponentViewModel : DockablePartViewModelBase, IFocusService, IRequestCellEdit
    {
        private readonly IEventComponentController _componentController;
        private readonly IDragDropController _dragDropController;
        private readonly SelectionProducer _selectionProducer;

        /// <summary>
        /// This list is owned by the view model: the setter disposes the list it replaces, and
        /// Dispose releases the current one.
        /// </summary>
        private IVirtualList<EventViewModel, VirtualEventListItem> _virtualEventList;
        /// <summary>
        /// Set to an empty sequence in the constructor, so it is not null when IsMultiSelecting or
        /// GetSelectedEvents run.
        /// </summary>
        private IEnumerable<VirtualEventListItem> _selectedEvents;
        private VirtualEventListItem _currentEvent;
        private ICollectionView _filteredEvents;
        private string _filterText;
        private FilterQuery _filterQuery;

        public FilterQuery FilterQuery
        {
            get => _filterQuery;
            private set => SetProperty(ref _filterQuery, value);
        }

        public IDispatcher Dispatcher { get; }

        public string FilterText
        {
            get => _filterText;
            set
            {
                // The query is rebuilt and the events refreshed only when the text actually
                // changes. The refresh is skipped while no filtered view exists yet. In the
                // constructor, for example, the field goes from null to "", so a query is built,
                // but FilteredEvents is still null and no refresh happens.
                if (SetProperty(ref _filterText, value))
                {
                    FilterQuery = new FilterQuery(value);
                    if (FilteredEvents != null)
                    {
                        _componentController.RefreshEvents(this);
                    }
                }
            }
        }

        public ICommand AddEventCommand { get; set; }

        public ICollectionView FilteredEvents
        {
            get => _filteredEvents;
            set => SetProperty(ref _filteredEvents, value);
        }

        public IProjectContext ProjectContext { get; }

        public IVirtualList<EventViewModel, VirtualEventListItem> VirtualEventList
        {
            get => _virtualEventList;
            set
            {
                IVirtualList<EventViewModel, VirtualEventListItem> oldValue = _virtualEventList;
                // The old list is disposed only if the value really changed. Assigning the same
                // instance again leaves it alive.
                if (SetProperty(ref _virtualEventList, value) && oldValue != null)
                {
                    oldValue.Dispose();
                }
            }
        }

        public VirtualEventListItem CurrentEvent
        {
            get => _currentEvent;
            set => SetProperty(ref _currentEvent, value);
        }

        public IEnumerable<VirtualEventListItem> SelectedEvents
        {
            get => _selectedEvents;
            private set
            {
                if (SetProperty(ref _selectedEvents, value))
                {
                    UpdateEditable();
                    // IsMultiSelecting is computed from SelectedEvents, so its change has to be
                    // announced here by hand.
                    OnPropertyChanged(() => IsMultiSelecting);
                }
            }
        }

        /// <summary>
        /// True for two or more items. Skip(1).Any() stops after the second element instead of
        /// counting the whole sequence.
        /// </summary>
        public bool IsMultiSelecting => SelectedEvents.Skip(1).Any();

        public FocusTrigger FocusTrigger { get; }
        public ICommand SelectionChangedCommand { get; private set; }

        public ICommand BringIntoViewCommand { get; set; }

        public ICommand DeleteCommand { get; private set; }

        public ICommand CopyCommand { get; private set; }

        public ICommand PasteCommand { get; private set; }

        public ICommand MoveCommand { get; private set; }

        public NavigateToFilteredViewModel NavigateToFiltered { get; }

        public NamespaceSelectorViewModel NamespaceSelector { get; }

        public INamespace SelectedNamespace
        {
            get => NamespaceSelector.SelectedNamespace;
            set => NamespaceSelector.SelectedNamespace = value;
        }

        public ICommand StartDragCommand { get; private set; }

        public ICommand DropCommand { get; private set; }
        public CellEditTrigger CellEditTrigger { get; }

        public EventComponentViewModel(WorkbenchPartId componentId, IProjectContext projectContext, IEventComponentController componentController,
            IDragDropController dragDropController, IDispatcher dispatcher) : base(componentId)
        {
            ProjectContext = projectContext;
            _componentController = componentController;
            _dragDropController = dragDropController;

            NamespaceSelector = new NamespaceSelectorViewModel(ProjectContext, dispatcher);
            NamespaceSelector.SelectedNamespaceChanged += UpdateSelectedNamespace;
            NamespaceSelector.NamespaceFilterChanged += UpdateSelectedNamespace;

            // Each navigation callback goes back to the controller and passes this view model as
            // context.
            NavigateToFiltered = new NavigateToFilteredViewModel(
                part => _componentController.IsTextFiltered(part, this),
                part => _componentController.IsNamespaceFiltered(part, this),
                part => _componentController.NavigateToModelPart(part, this),
                () => _componentController.ResetFilter(this),
                part => _componentController.OpenInNew(part, this));

            _selectionProducer = new SelectionProducer(DefaultSelectionSources.EventComponent);

            // Set before the services are registered and before the controller's Init runs, so the
            // controller never sees a null selection.
            SelectedEvents  = Enumerable.Empty<VirtualEventListItem>();

            // The navigation service registered here is the one that FocusMovedEvent later looks
            // up through GetService.
            RegisterService<ISelectionProducer>(_selectionProducer);
            RegisterService<IFocusService>(this);
            RegisterService<INavigationService>(new NavigateToFilteredViewModelService(this, NavigateToFiltered));

            CellEditTrigger = new CellEditTrigger(this);
            FocusTrigger = new FocusTrigger();

            Title = UiLibrary.Resources.Category_Events;
            FilterText = string.Empty;
            FilterQuery = new FilterQuery(FilterText);
            Dispatcher = dispatcher;

            // Commands are created only after Init, so while Init runs the command properties are
            // still null.
            _componentController.Init(this);

            InitCommands();
            // Assigned last, after Init, so the controller is already initialized when the
            // namespace filter is applied.
            NamespaceSelector.CurrentNamespaceFilter = NamespaceFilter.SelectedNamespace;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The virtual list is released through the builder rather than the property
                // setter.
                EventViewModelListBuilder.Dispose(VirtualEventList);
                NavigateToFiltered.Dispose();
    
                // Handlers are detached before the selector is disposed, so no callback reaches
                // this view model afterwards.
                NamespaceSelector.SelectedNamespaceChanged -= UpdateSelectedNamespace;
                NamespaceSelector.NamespaceFilterChanged -= UpdateSelectedNamespace;
                NamespaceSelector.Dispose();

            }

            base.Dispose(disposing);
        }

        private void InitCommands()
        {
            SelectionChangedCommand = new DelegateCommand<IEnumerable<VirtualEventListItem>> (SetSelection);
            AddEventCommand = new DelegateCommand(CreateEvent);
            // Each CanExecute asks the controller, so whether a command is enabled depends on the
            // controller's view of the current selection.
            DeleteCommand = new DelegateCommand(async () => await _componentController.DeleteEventAsync(this), () => _componentController.CanDeleteEvents(this));
            CopyCommand = new DelegateCommand(async () => await _componentController.CopyEventAsync(this), () => _componentController.CanCopy(this));
            PasteCommand = new DelegateCommand(async () => await _componentController.PasteEventAsync(this), () => _componentController.CanPaste(this));
            MoveCommand = new DelegateCommand(MoveEvents, CanMoveEvents);
            StartDragCommand = new DelegateCommand<DragEventArgs> (StartDrag, CanStartDrag);
            DropCommand = new DelegateCommand<DropEventArgs> (Drop, CanDrop);
        }

        public void SetSelection(IEnumerable<VirtualEventListItem> newSelection)
        {
            var newSelectedListItems = newSelection.ToList();
            // Chooses which items to clear parameter selection on. With more than one new item,
            // every old and new item is reset. Otherwise only the old items that are no longer
            // selected are reset. For example, old {A,B} and new {A} gives {B}; old {A} and new
            // {A,B} gives {A,A,B}.
            var oldUnselected = newSelectedListItems.Count > 1
                ? SelectedEvents.Concat(newSelectedListItems)
                : SelectedEvents.Except(newSelectedListItems);
            // Materialized now because oldUnselected reads SelectedEvents lazily, and
            // SelectedEvents is replaced two lines below, before the dispatched reset runs.
            var detailsToReset = oldUnselected.ToList();
            // Queued on the dispatcher and not awaited, so the reset happens after this method
            // returns.
            Dispatcher.InvokeAsync(() => ResetEditorDetailsSelection(detailsToReset));

            SelectedEvents = newSelectedListItems;
            // Published after SelectedEvents is updated, because GetSelectedEvents reads that
            // property.
            _selectionProducer.Selection = ModelSelection.FromParts(GetSelectedEvents());
        }

        public IEnumerable<IEvent> GetSelectedEvents()
        {
            // A lazy projection, so each enumeration reflects SelectedEvents at that moment.
            return SelectedEvents.Select(vm => vm.Event);
        }

        private void UpdateEditable()
        {
            _componentController.UpdateEditable(this);
        }

        private void ResetEditorDetailsSelection(IEnumerable<VirtualEventListItem> oldSelection)
        {
            foreach (var oldItem in oldSelection)
            {
                ResetEditorDetailsSelection(oldItem);
            }
        }

        private void ResetEditorDetailsSelection(VirtualEventListItem oldSelection)
        {
            // Null entries and items whose data has not been loaded are skipped.
            if (oldSelection == null || !oldSelection.IsLoaded)
            {
                return;
            }

            oldSelection.Data.SelectedEventParameter = null;
        }

        private bool CanMoveEvents()
        {
            IEnumerable<IEvent> events = GetSelectedEvents();
            // The menu move passes a null namespace. A drop passes SelectedNamespace instead.
            return _componentController.CanMoveEvents(this, events, null);
        }

        private async void MoveEvents()
        {
            IEnumerable<IEvent> events = GetSelectedEvents();

            // Null when there is no current event.
            var selectedControlMockup = CurrentEvent?.ControlAnchor;
            await _componentController.MoveEventsAsync(this, events, null, selectedControlMockup);
        }

        private bool CanStartDrag(DragEventArgs arg)
        {
            return GetSelectedEvents().Any();
        }

        private void StartDrag(DragEventArgs args)
        {
            IEnumerable<IEvent> eventsToDrag = GetSelectedEvents();

            DisposableDataObject dragData = new DisposableDataObject();
            // The selected events are packed into the drag data object that the drag-drop
            // controller carries.
            dragData.SetModelParts(eventsToDrag);

            _dragDropController.DoDragDrop(args.Source, dragData);
        }

        private bool CanDrop(DropEventArgs args)
        {
            // Only IEvent parts of the dropped data are considered. Other model parts are ignored.
            IEnumerable<IEvent> draggedEvents = GetEvents(args);
            return _componentController.CanMoveEvents(this, draggedEvents, SelectedNamespace);
        }

        private async void Drop(DropEventArgs args)
        {
            IEnumerable<IEvent> draggedEvents = GetEvents(args);
            IEnumerable<IEvent> droppedEvents = await _componentController.MoveEventsAsync(this, draggedEvents, SelectedNamespace, null);

            // Focus follows the first moved event. If nothing was moved, FocusMovedEvent returns
            // without doing anything.
            FocusMovedEvent(droppedEvents.FirstOrDefault());
        }

        private void FocusMovedEvent(IEvent @event)
        {
            if (@event == null)
            {
                return;
            }

            INavigationService navigationService = GetService<INavigationService>();
            navigationService.NavigateTo(@event, false);
            // Runs after navigation, so focus lands on the event that navigation has just made
            // current.
            RequestFocus();
        }

        private static IEnumerable<IEvent> GetEvents(DropEventArgs args)
        {
            IEnumerable<IModelPart> droppedParts = args.Data.GetModelParts();
            return droppedParts.OfType<IEvent>();
        }

        private void UpdateSelectedNamespace(object sender, EventArgs e)
        {
            _componentController.SelectNamespace(this, NamespaceSelector.SelectedNamespace);
        }

        /// <summary>
        /// With no current event, the list itself is focused. Otherwise the item's data is loaded
        /// first, and then that event's own focus trigger fires.
        /// </summary>
        public async void RequestFocus()
        {
            if (CurrentEvent == null)
            {
                FocusTrigger.RequestFocus();
                return;
            }

            EventViewModel selectedEvent = await CurrentEvent.GetDataAsync();
            selectedEvent.FocusTrigger.RequestFocus();
        }

        public void BringSelectionIntoView()
        {
            // Only the first selected item is scrolled into view. Nothing happens if the selection
            // is empty or no command is attached.
            VirtualEventListItem firstItem = SelectedEvents.FirstOrDefault();
            if (firstItem != null)
            {
                BringIntoViewCommand?.Execute(firstItem);
            }
        }

        public void RequestRename(VirtualEventListItem item)
        {
            // Renaming starts an edit in cell index 0 of the given item.
            CellEditTrigger.RequestCellEdit(item, 0);
        }

        private async void CreateEvent()
        {
            await _componentController.CreateEventAsync(this);
        }
    }

    /// <summary>
    /// Exported through MEF so the menu host can discover it. MenuId ties these items to the events
    /// context menu.
    /// </summary>
    [System.ComponentModel.Composition.Export(typeof(Ui.ViewModels.IMenuItemProvider))]
    internal class EventContextMenuProvider : Ui.ViewModels.IMenuItemProvider
    {
        public string MenuId { get; } = "events-contextmenu";
        /// <summary>
        /// Returns the same fixed default items on every call, in this order, whatever context is
        /// passed.
        /// </summary>
        public IEnumerable<Ui.ViewModels.IMenuItemViewModel> CreateMenuItems(object context)
        {
            yield return DefaultMenuItemViewModels.Copy;
            yield return DefaultMenuItemViewModels.Paste;
            yield return DefaultMenuItemViewModels.Move;
            yield return DefaultMenuItemViewModels.ReferenceSearch;
            yield return DefaultMenuItemViewModels.Rename;
            yield return DefaultMenuItemViewModels.RenameGlobal;
            yield return DefaultMenuItemViewModels.Delete;
        }
    }
}
