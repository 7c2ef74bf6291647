/*
 * Supplies the datapool panel's context menu and its view model, which holds a filter text, a
 * virtualized item list, a namespace selector and the current selection. Nearly every action is
 * passed to an IDatapoolComponentController with the view model itself as the argument, including
 * refresh, delete, copy, paste, move, namespace choice and navigation. Selection arrives through
 * SelectionChangedCommand, is stored in SelectedItems and is republished as model parts through a
 * SelectionProducer that is registered as a service. Drops move the dropped datapool items into
 * the selected namespace, then navigate to and focus the first moved item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Behavior;
using Jaldanex.Guide.Studio.Editor.Property.Editor;
using Jaldanex.Guide.Studio.Editor.Property.Links;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Namespaces.ViewModels;
using Jaldanex.Guide.Studio.Tools;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Regions;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Behaviors;
using Jaldanex.Guide.Ui.Misc;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.Virtualization;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;
using Prism.Commands;
using DragEventArgs = Jaldanex.Guide.Studio.Behavior.DragEventArgs;

namespace Jaldanex.Guide.Studio.Datapool.ViewModels
{
    /// <summary>
    /// NonShared makes the container create a new provider for each import.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(IMenuItemProvider))]
    internal class DatapoolContextMenuProvider : IMenuItemProvider
    {
        #region Implementation of IMenuItemProvider

        public string MenuId => DatapoolComponentMenus.CONTEXT_MENU;

        /// <summary>
        /// The context argument is not read, so every menu opened for this id gets the same seven
        /// default items in this order.
        /// </summary>
        public IEnumerable<IMenuItemViewModel> CreateMenuItems(object context)
        {
            yield return DefaultMenuItemViewModels.Copy;
            yield return DefaultMenuItemViewModels.Paste;
            yield return DefaultMenuItemViewModels.Move;
            yield return DefaultMenuItemViewModels.ReferenceSearch;
            yield return DefaultMenuItemViewModels.Rename;
            yield return DefaultMenuItemViewModels.RenameGlobal;
            yield return DefaultMenuItemViewModels.Delete;
        }

        #endregion
    }

    internal class DatapoolComponentViewModel : DockablePartViewModelBase, IFocusService, IRequestCellEdit
    {
        private readonly IDatapoolComponentController _componentController;
        private readonly IDragDropController _dragDropController;
        private readonly IDispatcher _dispatcher;
        private readonly SelectionProducer _selectionProducer;
        private IVirtualList<DpItemViewModel, VirtualDpListItem> _virtualItems;
        private IEnumerable<IMenuItemViewModel> _datapoolCreateActions;
        private IEnumerable<VirtualDpListItem> _selectedItems;
        private VirtualDpListItem _currentItem;
        private ICollectionView _filteredItems;
        private string _filterText;
        private FilterQuery _filterQuery;

        public FilterQuery FilterQuery
        {
            get => _filterQuery;
            private set => SetProperty(ref _filterQuery, value);
        }

        public string FilterText
        {
            get => _filterText;
            set
            {
                // Work runs only when the text actually changes. The constructor sets FilterText
                // before calling the controller's Init, while FilteredItems is still unset, so no
                // refresh is requested at that point.
                if (SetProperty(ref _filterText, value))
                {
                    FilterQuery = new FilterQuery(value);

                    if (FilteredItems != null)
                    {
                        _componentController.RefreshItems(this);
                    }
                }
            }
        }

        public IEnumerable<IMenuItemViewModel> DatapoolCreateActions
        {
            get => _datapoolCreateActions;
            set => SetProperty(ref _datapoolCreateActions, value);
        }

        public ICollectionView FilteredItems
        {
            get => _filteredItems;
            set => SetProperty(ref _filteredItems, value);
        }

        public IProjectContext ProjectContext { get; }

        public IVirtualList<DpItemViewModel, VirtualDpListItem> VirtualItems
        {
            get => _virtualItems;
            // Only a list that is replaced by a different value is disposed here; the first
            // assignment from null disposes nothing, and Dispose(bool) handles the list still
            // current at teardown.
            set
            {
                var oldList = _virtualItems;
                if (SetProperty(ref _virtualItems, value) && oldList != null)
                {
                    oldList.Dispose();
                }
            }
        }

        public VirtualDpListItem CurrentItem
        {
            get => _currentItem;
            set => SetProperty(ref _currentItem, value);
        }

        public IEnumerable<VirtualDpListItem> SelectedItems
        {
            get => _selectedItems;
            private set
            {
                // A changed selection makes the controller recompute editability and refreshes
                // IsMultiSelecting, which is derived from it.
                if (SetProperty(ref _selectedItems, value))
                {
                    UpdateEditable();
                    OnPropertyChanged(nameof(IsMultiSelecting));
                }
            }
        }

        /// <summary>
        /// True for two or more selected items; Skip(1).Any() stops after the second element
        /// instead of counting the whole sequence.
        /// </summary>
        public bool IsMultiSelecting => SelectedItems.Skip(1).Any();

        public FocusTrigger FocusTrigger { get; }

        public ICommand SelectionChangedCommand { get; private set; }
        public ICommand BringIntoViewCommand { get; set; }
        public ICommand DeleteCommand { get; private set; }
        public ICommand CopyCommand { get; private set; }
        public ICommand PasteCommand { get; private set; }
        public ICommand MoveSelectedCommand { get; private set; }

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

        public DatapoolComponentViewModel(
            WorkbenchPartId componentId,
            IProjectContext projectContext,
            IDatapoolComponentController componentController,
            IDragDropController dragDropController,
            IDispatcher dispatcher) : base(componentId)
        {
            ProjectContext = projectContext;
            _componentController = componentController;
            _dragDropController = dragDropController;
            _dispatcher = dispatcher;

            NamespaceSelector = new NamespaceSelectorViewModel(ProjectContext, dispatcher);
            NamespaceSelector.SelectedNamespaceChanged += UpdateSelectedNamespace;
            NamespaceSelector.NamespaceFilterChanged += UpdateSelectedNamespace;
            // Each delegate captures this view model, so the navigation helper can query and drive
            // the controller for this panel without a direct reference to it.
            NavigateToFiltered = new NavigateToFilteredViewModel(
                part => _componentController.IsTextFiltered(part, this),
                part => _componentController.IsNamespaceFiltered(part, this),
                part => _componentController.NavigateToModelPart(part, this),
                () => _componentController.ResetFilter(this),
                part => _componentController.OpenInNew(part, this));

            _selectionProducer = new SelectionProducer(DefaultSelectionSources.DatapoolComponent);
            // Starting with an empty sequence rather than null lets IsMultiSelecting, SetSelection
            // and GetSelectedDpItems run before any selection arrives.
            SelectedItems = Enumerable.Empty<VirtualDpListItem>();

            RegisterService<ISelectionProducer>(_selectionProducer);
            RegisterService<IFocusService>(this);
            RegisterService<INavigationService>(new NavigateToFilteredViewModelService(this, NavigateToFiltered));

            CellEditTrigger = new CellEditTrigger(this);
            FocusTrigger = new FocusTrigger();

            Title = UiLibrary.Resources.Category_Datapool;
            FilterText = string.Empty;

            FilterQuery = new FilterQuery(FilterText);
            _componentController.Init(this);
            InitCommands();

            // Init after _selectionProducer.
            NamespaceSelector.CurrentNamespaceFilter = NamespaceFilter.SelectedNamespace;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The namespace handlers are detached before the selector is disposed, so events
                // raised during its teardown do not reach the controller.
                VirtualItems.Dispose();
                NavigateToFiltered.Dispose();
                NamespaceSelector.SelectedNamespaceChanged -= UpdateSelectedNamespace;
                NamespaceSelector.NamespaceFilterChanged -= UpdateSelectedNamespace;
                NamespaceSelector.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitCommands()
        {
            // The list view's selection-changed event is routed into SetSelection through this
            // command.
            SelectionChangedCommand = new DelegateCommand<IEnumerable<VirtualDpListItem>>(SetSelection);
            DeleteCommand = new DelegateCommand(
                async () => await _componentController.DeleteDatapoolItemAsync(this),
                () => _componentController.CanDeleteDatapoolItem(this));

            CopyCommand = new DelegateCommand(
                async () => await _componentController.CopyDatapoolItemAsync(this),
                () => _componentController.CanCopyDatapoolItem(this));

            PasteCommand = new DelegateCommand(
                async () => await _componentController.PasteDatapoolItemAsync(this),
                () => _componentController.CanPasteDatapoolItem(this));

            // Move has no target namespace argument here (null), unlike Drop, which passes
            // SelectedNamespace.
            MoveSelectedCommand = new DelegateCommand(MoveSelectedItems, CanMoveSelectedItems);

            StartDragCommand = new DelegateCommand<DragEventArgs>(StartDrag, CanStartDrag);
            DropCommand = new DelegateCommand<DropEventArgs>(Drop, CanDrop);
        }

        public void SetSelection(IEnumerable<VirtualDpListItem> newSelection)
        {
            // Materializing the new selection keeps the sequence from being enumerated again by
            // Except, Concat and the stored property.
            var selectionList = newSelection.ToList();
            // For a multi-selection, editor details of both old and new items are reset; otherwise
            // only previously selected items that are no longer selected are reset. Example: old
            // {A,B}, new {B} resets A; old {A}, new {B,C} resets A, B and C.
            var detailsToReset = (selectionList.Count > 1
                                ? SelectedItems.Concat(selectionList)
                                : SelectedItems.Except(selectionList))
                                .ToList();

            // The reset is queued on the dispatcher and runs after SelectedItems has already
            // changed, so it works on the list snapshot taken above rather than on the live
            // property.
            _dispatcher.InvokeAsync(() => ResetEditorDetailsSelection(detailsToReset));

            SelectedItems = selectionList;
            // Consumers of the registered ISelectionProducer see the underlying IDpItem parts, not
            // the virtual list wrappers.
            _selectionProducer.Selection = ModelSelection.FromParts(GetSelectedDpItems());
        }

        public IEnumerable<IDpItem> GetSelectedDpItems() => SelectedItems.Select(vm => vm.Item);

        private void UpdateEditable() => _componentController.UpdateEditable(this);

        private void ResetEditorDetailsSelection(IEnumerable<VirtualDpListItem> oldSelection)
        {
            foreach (var selectedItem in oldSelection)
            {
                ResetEditorDetailsSelection(selectedItem);
            }
        }

        private void ResetEditorDetailsSelection(VirtualDpListItem oldSelection)
        {
            // Virtual items whose data has not been loaded have no editor to reset and are
            // skipped, as are null entries.
            if (oldSelection == null || !oldSelection.IsLoaded)
            {
                return;
            }

            ValueEditorDetailsUtils.ResetDetailsSelection(oldSelection.Data.Editor);
        }

        private bool CanMoveSelectedItems()
        {
            // Only the controller decides whether moving is possible; the null namespace matches
            // the call made by MoveSelectedItems.
            var items = GetSelectedDpItems();
            return _componentController.CanMoveItems(this, items, null);
        }

        private async void MoveSelectedItems()
        {
            var toMove = GetSelectedDpItems();
            // The current item's control anchor is passed to the controller when a current item
            // exists; otherwise null is passed.
            var anchor = CurrentItem?.ControlAnchor;
            await _componentController.MoveItemsAsync(this, toMove, null, anchor);
        }

        /// <summary>
        /// Dragging is allowed whenever something is selected; the event arguments are not
        /// consulted.
        /// </summary>
        private bool CanStartDrag(DragEventArgs args) => GetSelectedDpItems().Any();

        private void StartDrag(DragEventArgs args)
        {
            var items = GetSelectedDpItems();
            // The selected items travel as model parts inside the data object, which GetDpItems
            // reads back on the drop side.
            var dataObject = new DisposableDataObject();
            dataObject.SetModelParts(items);
            _dragDropController.DoDragDrop(args.Source, dataObject, DragDropEffects.All);
        }

        private bool CanDrop(DropEventArgs args)
        {
            // Only IDpItem parts of the dropped data are considered; any other model parts are
            // ignored.
            var items = GetDpItems(args);
            return _componentController.CanMoveItems(this, items, SelectedNamespace);
        }

        private async void Drop(DropEventArgs args)
        {
            var items = GetDpItems(args);
            var movedItems = await _componentController.MoveItemsAsync(this, items, SelectedNamespace);
            // FirstOrDefault yields null when nothing was moved, and FocusMovedItem then does
            // nothing.
            FocusMovedItem(movedItems.FirstOrDefault());
        }

        private void FocusMovedItem(IDpItem firstMovedItem)
        {
            if (firstMovedItem == null)
            {
                return;
            }

            // Resolves the NavigateToFilteredViewModelService registered in the constructor, so
            // navigation goes through the same filter-aware helper the panel uses.
            var navigation = GetService<INavigationService>();
            navigation.NavigateTo(firstMovedItem);
            RequestFocus();
        }

        private static IEnumerable<IDpItem> GetDpItems(DropEventArgs args)
        {
            var modelParts = args.Data.GetModelParts();
            return modelParts.OfType<IDpItem>();
        }

        /// <summary>
        /// Both selector events share this handler, so a new namespace or a new namespace filter
        /// each make the controller re-evaluate against the currently selected namespace.
        /// </summary>
        private void UpdateSelectedNamespace(object sender, EventArgs e)
        {
            _componentController.SelectNamespace(this, SelectedNamespace);
        }

        public async void RequestFocus()
        {
            // Without a current item the list itself takes focus; otherwise the item's data is
            // awaited, loading it if needed, and focus goes to that item's own trigger.
            if (CurrentItem == null)
            {
                FocusTrigger.RequestFocus();
            }
            else
            {
                var model = await CurrentItem.GetDataAsync();
                model.FocusTrigger.RequestFocus();
            }
        }

        public void BringSelectionIntoView()
        {
            // Only the first selected item is scrolled to. BringIntoViewCommand has a public
            // setter and may be unset, in which case nothing happens.
            var toBring = SelectedItems.FirstOrDefault();
            if (toBring != null)
            {
                BringIntoViewCommand?.Execute(toBring);
            }
        }

        public void RequestRename(VirtualDpListItem item)
        {
            // The datapool item's name is always at column 0.
            CellEditTrigger.RequestCellEdit(item, 0);
        }
    }
}
