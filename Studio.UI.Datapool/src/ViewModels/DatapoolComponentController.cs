/*
 * Drives the datapool component view: it builds the virtualized, filtered and name-sorted list of
 * datapool items for a namespace, keeps selection and focus in step with navigation, paste,
 * create, rename and filter changes, and fits each item view model with a context menu, a rename
 * editor and source-indicator actions. Model changes go through ModelAction.Execute with a write
 * session that calls the datapool, model element or copy-paste service, and UI follow-ups such as
 * selecting a new item run through the dispatcher. Init(DatapoolComponentViewModel) must run
 * first, because it sets VirtualItems and FilteredItems, which most list, selection and filter
 * methods read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Control;
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Editor.Property;
using Jaldanex.Guide.Studio.Editor.Property.Controller;
using Jaldanex.Guide.Studio.Editor.Property.Element;
using Jaldanex.Guide.Studio.Editor.Property.Links;
using Jaldanex.Guide.Studio.Misc;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Datapool;
using Jaldanex.Guide.Studio.Model.Actions.Service;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Notification;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Namespaces.ViewModels;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.StandardTypes;
using Jaldanex.Guide.Studio.TaskManager;
using Jaldanex.Guide.Studio.TypeSystem;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench.Regions;
using Jaldanex.Guide.Studio.Workbench.Services;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui;
using Jaldanex.Guide.Ui.Misc;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Ui.Virtualization;
using Jaldanex.Guide.Utilities;
using Prism.Commands;

namespace Jaldanex.Guide.Studio.Datapool.ViewModels
{
    /// <summary>
    /// Exported through MEF with the NonShared policy, so each import gets its own controller
    /// instance. Apart from the injected services the instance keeps no state of its own; all
    /// per-view state lives in the view models passed to each call.
    /// </summary>
    [Export(typeof(IDatapoolComponentController))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class DatapoolComponentController : IDatapoolComponentController
    {
        /// <summary>
        /// Runs the write operations on datapool items: create, link, script conversion, language,
        /// skin and multi-font changes.
        /// </summary>
        private readonly IDatapoolService _datapoolService;

        private readonly ITaskManager _taskManager;
        private readonly IDatapoolItemController _datapoolItemController;
        private readonly IDispatcher _dispatcher;
        private readonly IModelElementService _modelElementService;
        private readonly ICopyPasteService _copyPasteService;
        private readonly IMenuFactory _menuFactory;
        private readonly IRenameController _renameController;
        private readonly Core.UseCases.IUseCaseFactory _useCaseFactory;
        private readonly IWindowManager _windowManager;
        private readonly IDatapoolLinkController _datapoolLinkController;
        private readonly INavigationController _navigationController;

        /// <summary>
        /// MEF supplies every dependency here, and the constructor only stores them, so nothing is
        /// touched until the view calls Init.
        /// </summary>
        [ImportingConstructor]
        public DatapoolComponentController(IDatapoolService datapoolService, ITaskManager taskManager,
            IDatapoolItemController datapoolItemController, IDispatcher dispatcher,
            IModelElementService modelElementService, ICopyPasteService copyPasteService, IMenuFactory menuFactory,
            IRenameController renameController,
            Core.UseCases.IUseCaseFactory useCaseFactory, IWindowManager windowManager,
            IDatapoolLinkController datapoolLinkController,
            INavigationController navigationController)
        {
            _datapoolService = datapoolService;
            _taskManager = taskManager;
            _datapoolItemController = datapoolItemController;
            _dispatcher = dispatcher;
            _modelElementService = modelElementService;
            _copyPasteService = copyPasteService;
            _menuFactory = menuFactory;
            _renameController = renameController;
            _useCaseFactory = useCaseFactory;
            _windowManager = windowManager;
            _datapoolLinkController = datapoolLinkController;
            _navigationController = navigationController;
        }

        /// <summary>
        /// The item list is built first, starting from the project's root namespace, and the create
        /// menu second; neither step reads the other's result.
        /// </summary>
        public void Init(DatapoolComponentViewModel viewModel)
        {
            InitDatapoolItems(viewModel, viewModel.ProjectContext.Project.RootNamespace);
            InitDatapoolTypes(viewModel);
        }

        /// <summary>
        /// Brings a model part into view. It makes the owning item's namespace visible, selects and
        /// focuses that item, then hands the part to the item's editor when the editor can
        /// navigate. The method is async void, so callers cannot await it and the editor navigation
        /// finishes after the call returns.
        /// </summary>
        public async void NavigateToModelPart(IModelPart modelPart, DatapoolComponentViewModel viewModel)
        {
            var dpItem = modelPart.GetNearest<IDpItem>();

            // If the namespace selector would hide the item, selecting its namespace lets it show
            // up before the list lookup below.
            if (!viewModel.NamespaceSelector.IsNamespaceVisible(dpItem.GetNamespace()))
            {
                viewModel.SelectedNamespace = dpItem.GetNamespace();
            }

            // The lookup scans the current VirtualItems and returns null when the item is not in
            // the list that was built for the active namespace filter.
            var itemViewModel = GetItemViewModel(viewModel, dpItem);

            if (itemViewModel is null)
            {
                return;
            }

            // Selection is set before focus, so the focused entry is also the only selected one.
            SetSelectedItemViewModel(viewModel, itemViewModel);
            SetFocusedItemViewModel(viewModel, itemViewModel);

            // Awaiting the item's data makes sure its editor has been created before the code
            // checks whether it can navigate.
            var itemData = await itemViewModel.GetDataAsync();

            if (itemData.Editor is INavigationService navigationService)
            {
                navigationService.NavigateTo(modelPart, false);
            }
        }

        public void OpenInNew(IModelPart modelPart, DatapoolComponentViewModel viewModel)
        {
            var workbenchViewModel = viewModel.FindTypedViewModel<IWorkbenchViewModel>();
            // Opening in a new view is left to the navigation controller; the string identifies
            // this component, and the part to show is passed as is.
            _navigationController.OpenInNew(modelPart, "studio_datapool_component", workbenchViewModel);
        }

        /// <summary>
        /// Paste is offered only into the selected namespace, and only when the clipboard element's
        /// type resolves to a datapool item type, which the predicate checks through the project's
        /// type manager.
        /// </summary>
        public bool CanPasteDatapoolItem(DatapoolComponentViewModel viewModel)
        {
            var element = viewModel.SelectedNamespace;
            var pasteContext = new PasteContext
            {
                TargetPredicate = ctx => IsDatapoolType(viewModel.ProjectContext, ctx),
                TargetElement = element,
                ProjectContext = viewModel.ProjectContext
            };
            return _copyPasteService.CanPaste(pasteContext);
        }

        private static bool IsDatapoolType(IProjectContext projectContext, CopyContext ctx)
        {
            IType type = projectContext.TypeManager.FindType(ctx.ElementType);
            return type.IsDpItemType();
        }

        /// <summary>
        /// No TargetPredicate is set here, so the datapool-type check exists only in
        /// CanPasteDatapoolItem; the command's can-execute step is what keeps other element types
        /// out.
        /// </summary>
        public async Task PasteDatapoolItemAsync(DatapoolComponentViewModel viewModel)
        {
            IProjectContext projectContext = viewModel.ProjectContext;
            var element = viewModel.SelectedNamespace;
            var pasteContext = new PasteContext
            {
                TargetElement = element,
                ProjectContext = projectContext
            };

            IModelElement pastedModelElement = await _copyPasteService.Paste(pasteContext);

            // The pattern match fails for null as well as for non-datapool results, so in both
            // cases selection and focus stay as they were.
            if (!(pastedModelElement is IDpItem pastedDatapoolItem))
            {
                return;
            }

            // Selection is awaited on the dispatcher before FocusItem runs, so the focused entry
            // is the newly selected pasted item.
            await _dispatcher.InvokeAsync(() => SetSelectedItem(viewModel, pastedDatapoolItem));
            FocusItem(viewModel, pastedDatapoolItem);
        }

        /// <summary>
        /// Copy works on exactly one item. For example, no selection or two selected items give
        /// false before the copy-paste service is asked.
        /// </summary>
        public bool CanCopyDatapoolItem(DatapoolComponentViewModel viewModel)
        {
            var selectedItems = viewModel.GetSelectedDpItems().ToList();

            if (selectedItems.Count != 1)
            {
                return false;
            }

            return _copyPasteService.CanCopy(viewModel.ProjectContext, selectedItems[0]);
        }

        public Task CopyDatapoolItemAsync(DatapoolComponentViewModel viewModel)
        {
            // Single throws unless exactly one item is selected, so this call depends on
            // CanCopyDatapoolItem having allowed it.
            IDpItem copiedDatapoolItem = viewModel.GetSelectedDpItems().Single();
            return _copyPasteService.Copy(viewModel.ProjectContext, copiedDatapoolItem);
        }

        /// <summary>
        /// Checks the raw SelectedItems collection, not the datapool items taken from it.
        /// </summary>
        public bool CanDeleteDatapoolItem(DatapoolComponentViewModel viewModel)
        {
            return viewModel.SelectedItems.Any();
        }

        public async Task DeleteDatapoolItemAsync(DatapoolComponentViewModel viewModel)
        {
            // The selection is copied into a list now, so the asynchronous delete works on a fixed
            // set of items even if the selection changes while it runs.
            var itemsToDelete = viewModel.GetSelectedDpItems().ToList();
            // The delete runs in asynchronous mode, and keyboard focus goes back to the component
            // only after the action has been awaited.
            await ModelAction.Execute(viewModel.ProjectContext,
                session => _modelElementService.DeleteElements(session, viewModel.ProjectContext, itemsToDelete),
                Model.Actions.ExecutionMode.Asynchronous);

            viewModel.RequestFocus();
        }

        /// <summary>
        /// Sets up one item view model for its list entry. The component view model is looked up
        /// through the view-model tree and may be null, which is why every use of it below is
        /// null-conditional.
        /// </summary>
        public void Init(VirtualDpListItem listItem, DpItemViewModel viewModel, IProjectContext projectContext)
        {
            var componentViewModel = GetDatapoolComponent(viewModel);
            var datapoolItem = viewModel.DatapoolItem;
            viewModel.ProjectContext = projectContext;
            viewModel.ContextMenu = _menuFactory.CreateMenu("datapool-contextmenu", viewModel);
            // The name editor gets a function that returns the items of the datapool item's own
            // namespace, or an empty sequence when that namespace's Items is null. It also gets
            // the current filter's highlight parts and callbacks for rename completion and rename
            // requests.
            viewModel.NameEditor = new RenameableViewModel(datapoolItem, datapoolItem, projectContext,
                () => datapoolItem.GetNamespace().DpItems.Items ?? Enumerable.Empty<INamedElement>(), _renameController,
                _dispatcher)
            {
                Name = datapoolItem.Name,
                NameHighlightParts = componentViewModel?.FilterQuery?.Parts,
                OnRename = newName => RenameDatapool(viewModel, componentViewModel, newName),
                RequestRename = () => componentViewModel?.RequestRename(listItem),
                Parent = viewModel
            };
            // The item controller is initialized after ProjectContext and NameEditor are set, so
            // both are already there when it runs.
            _datapoolItemController.Init(projectContext, viewModel);

            // Source-indicator actions are built here, once per Init, from the item's state at
            // that moment.
            InitSourceIndicatorActions(viewModel);

            // New entries start with the component's current multi-select state; with no component
            // they are treated as not multi-selecting.
            UpdateEditable(viewModel, componentViewModel?.IsMultiSelecting ?? false);
        }

        /// <summary>
        /// Applies the multi-select state to every loaded entry. Entries not yet loaded get the
        /// same state from Init when they load, so skipping them loses nothing.
        /// </summary>
        public void UpdateEditable(DatapoolComponentViewModel componentViewModel)
        {
            if (componentViewModel?.VirtualItems == null)
            {
                return;
            }

            bool isMultiSelecting = componentViewModel.IsMultiSelecting;
            foreach (var itemViewModel in componentViewModel.VirtualItems.Where(item => item.IsLoaded))
            {
                UpdateEditable(itemViewModel.Data, isMultiSelecting);
            }
        }

        /// <summary>
        /// An item is editable only while a single item is selected.
        /// </summary>
        private void UpdateEditable(DpItemViewModel itemViewModel, bool isMultiSelecting)
        {
            itemViewModel.IsEditable = !isMultiSelecting;
        }

        /// <summary>
        /// If the item is not in the list, CurrentItem becomes null, yet focus is still requested
        /// for the component.
        /// </summary>
        private void FocusItem(DatapoolComponentViewModel viewModel, IDpItem item)
        {
            var itemViewModel = GetItemViewModel(viewModel, item);
            SetFocusedItemViewModel(viewModel, itemViewModel);
            viewModel.RequestFocus();
        }

        private void SetFocusedItemViewModel(DatapoolComponentViewModel viewModel, VirtualDpListItem itemViewModel)
        {
            viewModel.CurrentItem = itemViewModel;
        }

        private void SetSelectedItem(DatapoolComponentViewModel viewModel, IDpItem datapoolItem)
        {
            var itemViewModel = GetItemViewModel(viewModel, datapoolItem);

            if (itemViewModel is null)
            {
                return;
            }

            SetSelectedItemViewModel(viewModel, itemViewModel);
        }

        /// <summary>
        /// A null entry clears the selection. Otherwise that single entry becomes the whole
        /// selection and is scrolled into view.
        /// </summary>
        private static void SetSelectedItemViewModel(DatapoolComponentViewModel viewModel,
            VirtualDpListItem itemViewModel)
        {
            if (itemViewModel is null)
            {
                viewModel.SetSelection(Enumerable.Empty<VirtualDpListItem>());
                return;
            }

            viewModel.SetSelection(new[] {itemViewModel});
            viewModel.BringSelectionIntoView();
        }

        /// <summary>
        /// A linear scan over VirtualItems that compares with Equals. It returns null for a null
        /// item or for one the current list does not hold, and VirtualItems must already be set.
        /// </summary>
        private static VirtualDpListItem GetItemViewModel(DatapoolComponentViewModel viewModel, IDpItem datapoolItem)
        {
            if (datapoolItem is null)
            {
                return null;
            }

            return viewModel.VirtualItems.FirstOrDefault(d => d.Item.Equals(datapoolItem));
        }

        /// <summary>
        /// Runs after a rename: it refreshes the renamed item's highlight parts from the current
        /// filter, takes focus back to the component, then scrolls the selection into view through
        /// the dispatcher.
        /// </summary>
        private async void RenameDatapool(DpItemViewModel viewModel, DatapoolComponentViewModel componentViewModel,
            string newName)
        {
            SetFilterParts(viewModel, componentViewModel);
            componentViewModel.RequestFocus();
            await _dispatcher.InvokeAsync(componentViewModel.BringSelectionIntoView);
        }

        /// <summary>
        /// Copies the component's current filter parts onto the item's name editor, or null when
        /// there is no filter query.
        /// </summary>
        private static void SetFilterParts(DpItemViewModel viewModel, DatapoolComponentViewModel componentViewModel)
        {
            viewModel.NameEditor.NameHighlightParts = componentViewModel.FilterQuery?.Parts;
        }

        private static DatapoolComponentViewModel GetDatapoolComponent(DpItemViewModel viewModel)
        {
            return viewModel.FindTypedViewModel<DatapoolComponentViewModel>();
        }

        public void ResetFilter(DatapoolComponentViewModel datapoolComponentViewModel)
        {
            // An empty filter text clears the text filter, so every item passes the name check
            // again.
            datapoolComponentViewModel.FilterText = string.Empty;
        }

        /// <summary>
        /// Returns true when the name of the nearest datapool item above the part matches the
        /// current filter query, using the same check as the list filter.
        /// </summary>
        public bool IsTextFiltered(IModelPart modelPart, DatapoolComponentViewModel viewModel)
        {
            var datapoolItem = modelPart.GetNearest<IDpItem>();
            return FilterUtils.Filter(datapoolItem.Name, viewModel.FilterQuery);
        }

        /// <summary>
        /// True when the part's namespace is visible under the namespace selector's current
        /// setting.
        /// </summary>
        public bool IsNamespaceFiltered(IModelPart modelPart, DatapoolComponentViewModel viewModel)
        {
            return viewModel.NamespaceSelector.IsNamespaceVisible(modelPart.GetNamespace());
        }

        /// <summary>
        /// Refresh re-runs the list filter and sort. After that, only loaded entries that passed
        /// the filter get new highlight parts; entries that load later pick the parts up in Init.
        /// </summary>
        public void RefreshItems(DatapoolComponentViewModel viewModel)
        {
            viewModel.FilteredItems.Refresh();
            var virtualFilteredItems =
                viewModel.FilteredItems.OfType<VirtualDpListItem>().Where(p => p.IsLoaded).ToList();

            foreach (var virtualFilteredItem in virtualFilteredItems)
            {
                var item = virtualFilteredItem.Data;
                SetFilterParts(item, viewModel);
            }

            HandleSelection(viewModel, virtualFilteredItems);
        }

        /// <summary>
        /// Selection rules after a refresh. With no loaded visible entry nothing changes. With a
        /// selection and an empty filter text, the selection is only scrolled into view. Otherwise
        /// the first loaded visible entry becomes the only selection. For example, typing a filter
        /// moves the selection to the first loaded match even if another item was selected.
        /// </summary>
        private void HandleSelection(DatapoolComponentViewModel viewModel,
            IEnumerable<VirtualDpListItem> virtualFilteredItems)
        {
            var firstVisibleItem = virtualFilteredItems.FirstOrDefault();

            if (firstVisibleItem is null)
            {
                return;
            }

            if (viewModel.SelectedItems.Any() && string.IsNullOrEmpty(viewModel.FilterText))
            {
                viewModel.BringSelectionIntoView();
                return;
            }

            viewModel.SetSelection(new[] {firstVisibleItem});
        }

        /// <summary>
        /// Rebuilds both lists for the given namespace. Any earlier selection is replaced by the
        /// first filtered entry, or cleared when nothing passes the filter, and the editable state
        /// is then applied again.
        /// </summary>
        private void InitDatapoolItems(DatapoolComponentViewModel viewModel, INamespace nspace)
        {
            viewModel.VirtualItems = GetVirtualItems(viewModel, nspace);
            viewModel.FilteredItems = GetFilteredItems(viewModel);
            FilterNodes(viewModel.FilteredItems);

            var virtualItems = viewModel.FilteredItems.OfType<VirtualDpListItem>();
            SetSelectedItemViewModel(viewModel, virtualItems.FirstOrDefault());

            UpdateEditable(viewModel);
        }

        /// <summary>
        /// Live filtering on Item.Name makes the view re-check an entry when its name changes, for
        /// example after a rename, without a full Refresh. It is only turned on when the view
        /// supports live shaping.
        /// </summary>
        private static void FilterNodes(ICollectionView collection)
        {
            if (collection is ICollectionViewLiveShaping collectionView)
            {
                collectionView.LiveFilteringProperties.Add("Item.Name");
                collectionView.IsLiveFiltering = true;
            }
        }

        /// <summary>
        /// Changing namespace rebuilds everything through InitDatapoolItems, so the selection
        /// resets to the first entry of the new list.
        /// </summary>
        public void SelectNamespace(DatapoolComponentViewModel viewModel, INamespace selectedNamespace)
        {
            InitDatapoolItems(viewModel, selectedNamespace);
        }

        /// <summary>
        /// Builds a temporary move manager with no dialog anchor just to ask whether the move can
        /// run; the manager is not run.
        /// </summary>
        public bool CanMoveItems(DatapoolComponentViewModel viewModel,
            IEnumerable<IDpItem> items, INamespace targetNamespace)
        {
            var manager = CreateMoveModelPartsManager(viewModel, items, targetNamespace, null);
            return manager.CanRun();
        }

        /// <summary>
        /// Returns only the moved parts that are datapool items, after the manager's run has
        /// completed.
        /// </summary>
        public async Task<IEnumerable<IDpItem>> MoveItemsAsync(DatapoolComponentViewModel viewModel,
            IEnumerable<IDpItem> items, INamespace targetNamespace, IControlAnchor dialogAnchor)
        {
            var manager = CreateMoveModelPartsManager(viewModel, items, targetNamespace, dialogAnchor);

            await manager.Run();
            return manager.MovedModelParts.OfType<IDpItem>();
        }

        /// <summary>
        /// Sets ProjectContext, Destination, ModelParts and DialogAnchor on a manager from the
        /// use-case factory, so the can-run check and the real move are set up the same way.
        /// </summary>
        private IChangeNamespaceManager CreateMoveModelPartsManager(DatapoolComponentViewModel viewModel,
            IEnumerable<IDpItem> items, INamespace targetNamespace, IControlAnchor dialogAnchor)
        {
            var manager = _useCaseFactory.CreateUseCaseManager<IChangeNamespaceManager>(viewModel);
            manager.ProjectContext = viewModel.ProjectContext;
            manager.Destination = targetNamespace;
            manager.ModelParts = items;
            manager.DialogAnchor = dialogAnchor;
            return manager;
        }

        /// <summary>
        /// Builds the sorted, filtered view over VirtualItems. The cast expects CreateView to
        /// return a ListCollectionView, and the filter reads viewModel.FilterQuery each time it
        /// runs, so changing the query only takes effect on a refresh or a live-filter update.
        /// </summary>
        private ListCollectionView GetFilteredItems(DatapoolComponentViewModel viewModel)
        {
            var filteredItems = (ListCollectionView)viewModel.VirtualItems.CreateView();

            filteredItems.CustomSort = DefaultStringComparer.DefaultInstance;
            filteredItems.Filter = virtualItem =>
                FilterUtils.Filter(GetDatapoolNameFromVirtualItem(virtualItem), viewModel.FilterQuery);
            return filteredItems;
        }

        /// <summary>
        /// Every object the view filters is expected to be a VirtualDpListItem; any other object
        /// makes this cast throw.
        /// </summary>
        private string GetDatapoolNameFromVirtualItem(object item)
        {
            var datapoolItem = (VirtualDpListItem)item;
            return datapoolItem.Item.Name;
        }

        /// <summary>
        /// Chooses the item source from the namespace filter. IncludeSubnamespaces lists the given
        /// namespace and the namespaces below it, AllNameSpaces always starts at the project root
        /// whatever namespace was passed, and any other setting lists only the namespace's own
        /// items. Each entry gets this controller, the task manager, the dispatcher and the
        /// component view model.
        /// </summary>
        private VirtualList<DpItemViewModel, VirtualDpListItem> GetVirtualItems(DatapoolComponentViewModel viewModel,
            INamespace @namespace)
        {
            switch (viewModel.NamespaceSelector.CurrentNamespaceFilter)
            {
                case NamespaceFilter.IncludeSubnamespaces:
                    var items = new NamespacePartList<IDpItem>(@namespace);
                    return VirtualListBuilder.Create<DpItemViewModel, VirtualDpListItem, IDpItem>(items,
                        item => new VirtualDpListItem((IDpItem)item, viewModel.ProjectContext, this, _taskManager,
                            _dispatcher, viewModel), true);
                case NamespaceFilter.AllNameSpaces:
                    var allItems = new NamespacePartList<IDpItem>(viewModel.ProjectContext.Project.RootNamespace);
                    return VirtualListBuilder.Create<DpItemViewModel, VirtualDpListItem, IDpItem>(allItems,
                        item => new VirtualDpListItem((IDpItem)item, viewModel.ProjectContext, this, _taskManager,
                            _dispatcher, viewModel), true);
                default:
                    var thisItems = GetDatapoolItems(@namespace);
                    return VirtualListBuilder.Create<DpItemViewModel, VirtualDpListItem, IDpItem>(thisItems,
                        item => new VirtualDpListItem((IDpItem)item, viewModel.ProjectContext, this, _taskManager,
                            _dispatcher, viewModel));
            }
        }

        /// <summary>
        /// An invalid namespace, or one whose Items is null, gives an empty array, so the list is
        /// built with no entries instead of failing.
        /// </summary>
        private static IList<IDpItem> GetDatapoolItems(INamespace @namespace)
        {
            if (!((IModelPart)@namespace).IsValid())
            {
                return new IDpItem[0];
            }

            return @namespace.DpItems.Items ?? new IDpItem[0];
        }

        /// <summary>
        /// Builds the create menu from the project's datapool types. The categorizer's output may
        /// contain null entries, and each one becomes a menu separator. Every type item shares one
        /// command that creates an item of that type.
        /// </summary>
        private void InitDatapoolTypes(DatapoolComponentViewModel viewModel)
        {
            IProjectContext projectContext = viewModel.ProjectContext;
            IEnumerable<IType> datapoolTypes = projectContext.TypeManager.GetDatapoolTypes();
            var createDpItemCommand = new DelegateCommandAsync<IType>(type => CreateDatapoolItem(viewModel, type));
            IEnumerable<IType> categorizedTypes = MenuCategorizer.Categorize(datapoolTypes);
            viewModel.DatapoolCreateActions = categorizedTypes.Select(type =>
                type is null
                    ? MenuItemViewModel.Separator
                    : CreateMenuItem(type.DefaultName, createDpItemCommand, type));
        }

        private IMenuItemViewModel CreateMenuItem(string text, ICommand command, object parameter)
        {
            return new MenuItemViewModel
            {
                Header = text,
                Command = command,
                CommandParameter = parameter
            };
        }

        /// <summary>
        /// Creates an item of the chosen type in the selected namespace, selects it on the
        /// dispatcher, and then starts a rename. It stops early if the new item is not in the
        /// current VirtualItems, for example when the namespace filter leaves it out.
        /// </summary>
        private async void CreateDatapoolItem(DatapoolComponentViewModel componentViewModel, IType type)
        {
            var projectContext = componentViewModel.ProjectContext;
            var selectedNamespace = componentViewModel.SelectedNamespace;
            var newDatapoolItem = await ModelAction.Execute(projectContext,
                session =>
                    _datapoolService.CreateDatapoolItem(session, projectContext, selectedNamespace, type));

            await _dispatcher.InvokeAsync(() => SetSelectedItem(componentViewModel, newDatapoolItem));

            var selectedItem = GetItemViewModel(componentViewModel, newDatapoolItem);
            if (selectedItem is null)
            {
                return;
            }

            // The entry's data is loaded first so that its item view model and name editor exist
            // before the rename is requested.
            await selectedItem.GetDataAsync();

            componentViewModel.RequestRename(selectedItem);
        }

        /// <summary>
        /// Rebuilds the action list from scratch. Change link and remove link are always present.
        /// The script pair is added when the value can be converted, multi-font when the item type
        /// is assignable to the type found under "font", and language and skin when the type has a
        /// variantable base type, each group after a separator.
        /// </summary>
        private void InitSourceIndicatorActions(DpItemViewModel viewModel)
        {
            var actions = viewModel.Actions;
            actions.Clear();

            actions.Add(GetChangeDatapoolLinkActionViewModel(viewModel));
            actions.Add(GetRemoveDatapoolLinkActionViewModel(viewModel));

            if (GetConversionType(viewModel) != ModelValueScriptConversionType.NotPossible)
            {
                actions.Add(MenuItemViewModel.Separator);
                actions.Add(GetConvertToScriptActionViewModel(viewModel));
                actions.Add(GetConvertToPlainValueActionViewModel(viewModel));
            }

            var datapoolItem = viewModel.DatapoolItem;
            var valueType = datapoolItem.ItemType;
            var fontType = viewModel.ProjectContext.TypeManager.FindType("font");

            if (fontType.IsAssignableFrom(valueType))
            {
                actions.Add(MenuItemViewModel.Separator);
                actions.Add(GetConvertToMultiFontActionViewModel(viewModel));
            }

            // Without a variantable base type, the language and skin actions are left out and the
            // list ends here.
            IType baseType = valueType.FindVariantableBaseType();
            if (baseType is null)
            {
                return;
            }

            actions.Add(MenuItemViewModel.Separator);
            actions.Add(GetLanguageActionViewModel(viewModel));
            actions.Add(GetSkinActionViewModel(viewModel));
        }

        /// <summary>
        /// The label is worked out once, when the action is built, but the add-or-remove choice is
        /// made again on each click from the item's current state. The command is enabled only for
        /// items that are neither scripted nor linked.
        /// </summary>
        private IMenuItemViewModel GetConvertToMultiFontActionViewModel(DpItemViewModel viewModel)
        {
            var datapoolItem = viewModel.DatapoolItem;
            return CreateActionViewModel(GetMultiFontSupportMessage(datapoolItem),
                PropertySourceIndicator.ConvertToScript,
                new DelegateCommand(() => GetMultiFontSupportAction(viewModel).FireAndForget(),
                    () => !datapoolItem.IsScriptedValue() && !datapoolItem.IsLinked));
        }

        private static string GetMultiFontSupportMessage(IDpItem datapoolItem)
        {
            return datapoolItem.IsMultiFontDpItem()
                ? Resources.PropertyPanel_RemoveMultiFontSupport
                : Resources.PropertyPanel_AddMultiFontSupport;
        }

        /// <summary>
        /// Multi-font items lose their multi-font support, and all other items gain it.
        /// </summary>
        private Task GetMultiFontSupportAction(DpItemViewModel viewModel)
        {
            return viewModel.DatapoolItem.IsMultiFontDpItem()
                ? RemoveMultiFontSupport(viewModel)
                : AddMultiFontSupport(viewModel);
        }

        /// <summary>
        /// After the conversion, the item's editor is expanded.
        /// </summary>
        private async Task AddMultiFontSupport(DpItemViewModel viewModel)
        {
            await ExecuteModelAction(viewModel, session => _datapoolService.ConvertFontToMultiFont(session, viewModel.DatapoolItem));
            viewModel.Editor.IsExpanded = true;
        }

        private async Task RemoveMultiFontSupport(ISourceIndicatorActionsViewModel viewModel)
        {
            await ExecuteModelAction(viewModel, session =>
                _datapoolService.ConvertMultiFontToFont(session, viewModel.DatapoolItem));
        }


        /// <summary>
        /// The label reads "change" for a linked item and "add" otherwise, fixed when the action is
        /// built. The command is enabled for a linked item, or for an unlinked one that is not a
        /// language, skinned or scripted item.
        /// </summary>
        private IMenuItemViewModel GetChangeDatapoolLinkActionViewModel(ISourceIndicatorActionsViewModel viewModel)
        {
            var datapoolItem = viewModel.DatapoolItem;
            return CreateActionViewModel(GetChangeDatapoolLinkMessage(datapoolItem),
                PropertySourceIndicator.LinkToDatapoolItem,
                new DelegateCommand<object>(param => OnEditDatapoolLink(viewModel, param),
                    param => CanExecuteEditDatapoolLink(datapoolItem)));
        }

        private bool CanExecuteEditDatapoolLink(IDpItem datapoolItem)
        {
            return datapoolItem.IsLinked || CanEditDatapoolLink(datapoolItem);
        }

        private string GetChangeDatapoolLinkMessage(IDpItem datapoolItem)
        {
            return datapoolItem.IsLinked
                ? Resources.PropertyPanel_Change_Datapool_Link
                : Resources.PropertyPanel_Add_Datapool_Link;
        }

        /// <summary>
        /// Removing a link is enabled only while the item is linked, and is checked again each time
        /// the command's can-execute is queried.
        /// </summary>
        private IMenuItemViewModel GetRemoveDatapoolLinkActionViewModel(ISourceIndicatorActionsViewModel viewModel)
        {
            return CreateActionViewModel(Resources.PropertyPanel_Remove_Link,
                PropertySourceIndicator.ConvertToScript,
                new DelegateCommand(() => OnRemoveDatapoolLink(viewModel).FireAndForget(),
                    () => viewModel.DatapoolItem.IsLinked));
        }

        private IMenuItemViewModel GetConvertToScriptActionViewModel(ISourceIndicatorActionsViewModel viewModel)
        {
            return CreateActionViewModel(Resources.PropertyPanel_Convert_ToScript,
                PropertySourceIndicator.ConvertToScript,
                new DelegateCommand(() => OnConvertToScript(viewModel).FireAndForget(),
                    () => CanConvertToScript(viewModel.DatapoolItem)));
        }

        private IMenuItemViewModel GetConvertToPlainValueActionViewModel(ISourceIndicatorActionsViewModel viewModel)
        {
            return CreateActionViewModel(GetConvertMessage(viewModel),
                PropertySourceIndicator.ConvertToScript,
                new DelegateCommand(() => OnConvertToPlainValue(viewModel).FireAndForget(),
                    () => CanConvertToPlain(viewModel.DatapoolItem)));
        }

        /// <summary>
        /// A Multiline conversion type picks the plural label, and every other type picks the
        /// singular one.
        /// </summary>
        private string GetConvertMessage(ISourceIndicatorActionsViewModel viewModel)
        {
            ModelValueScriptConversionType conversionType = GetConversionType(viewModel);
            return conversionType == ModelValueScriptConversionType.Multiline
                ? Resources.PropertyPanel_Convert_ToPlainValues
                : Resources.PropertyPanel_Convert_ToPlainValue;
        }

        /// <summary>
        /// Runs the conversion visitor over the item's current value; NotPossible is the result
        /// that leaves the script actions out of the menu.
        /// </summary>
        private static ModelValueScriptConversionType GetConversionType(ISourceIndicatorActionsViewModel viewModel)
        {
            var visitor = new ModelValueScriptConversionVisitor(viewModel.ProjectContext);
            return viewModel.DatapoolItem.Value.Accept(visitor);
        }

        /// <summary>
        /// The skin toggle picks add or remove when clicked, from IsSkinDpItem at that moment,
        /// while its label was fixed when the action was built. It is enabled only when the item
        /// allows skin variants.
        /// </summary>
        private IMenuItemViewModel GetSkinActionViewModel(ISourceIndicatorActionsViewModel viewModel)
        {
            var datapoolItem = viewModel.DatapoolItem;
            return CreateActionViewModel(GetSkinSupportMessage(datapoolItem),
                PropertySourceIndicator.SkinSupport,
                new DelegateCommand(
                    () => GetSkinSupportAction(datapoolItem).Invoke(viewModel).FireAndForget(),
                    () => datapoolItem.IsVariantSupportAllowed<SkinTag>()));
        }

        private Func<ISourceIndicatorActionsViewModel, Task> GetSkinSupportAction(IDpItem datapoolItem)
        {
            return datapoolItem.IsSkinDpItem() ? (Func<ISourceIndicatorActionsViewModel, Task>)RemoveSkinSupport : AddSkinSupport;
        }

        private static string GetSkinSupportMessage(IDpItem datapoolItem)
        {
            return datapoolItem.IsSkinDpItem()
                ? Resources.PropertyPanel_Remove_Skin_Support
                : Resources.PropertyPanel_Add_Skin_Support;
        }

        /// <summary>
        /// Follows the skin action's pattern for language variants: the label is fixed when built,
        /// add or remove is chosen per click, and the command is enabled only when language
        /// variants are allowed.
        /// </summary>
        private IMenuItemViewModel GetLanguageActionViewModel(ISourceIndicatorActionsViewModel viewModel)
        {
            var datapoolItem = viewModel.DatapoolItem;
            return CreateActionViewModel(GetLanguageSupportMessage(datapoolItem),
                PropertySourceIndicator.LanguageSupport,
                new DelegateCommand(
                    () => GetLanguageSupportAction(datapoolItem).Invoke(viewModel).FireAndForget(),
                    () => datapoolItem.IsVariantSupportAllowed<LanguageTag>()));
        }

        private Func<ISourceIndicatorActionsViewModel, Task> GetLanguageSupportAction(IDpItem datapoolItem)
        {
            return datapoolItem.IsLanguageDpItem()
                ? (Func<ISourceIndicatorActionsViewModel, Task>)RemoveLanguageSupport
                : AddLanguageSupport;
        }

        private static string GetLanguageSupportMessage(IDpItem datapoolItem)
        {
            return datapoolItem.IsLanguageDpItem()
                ? Resources.PropertyPanel_Remove_Language_Support
                : Resources.PropertyPanel_Add_Language_Support;
        }

        /// <summary>
        /// Only a scripted value that is not linked can go back to a plain value.
        /// </summary>
        private bool CanConvertToPlain(IDpItem datapoolItem)
        {
            var isScripted = datapoolItem.IsScriptedValue();
            var isLinked = datapoolItem.IsLinked;
            return isScripted && !isLinked;
        }

        /// <summary>
        /// Converting to script needs a plain, unlinked item without language, skin or multi-font
        /// support. For example, a linked item, or one with language support, gives false.
        /// </summary>
        private bool CanConvertToScript(IDpItem datapoolItem)
        {
            var isScripted = datapoolItem.IsScriptedValue();
            var isLanguageDp = datapoolItem.IsLanguageDpItem();
            var isLinked = datapoolItem.IsLinked;
            var isSkin = datapoolItem.IsSkinDpItem();
            var isMultiFont = datapoolItem.IsMultiFontDpItem();
            return !(isScripted || isLanguageDp || isLinked || isSkin || isMultiFont);
        }

        /// <summary>
        /// A link can be added only to items that are not language, scripted or skinned items;
        /// linked items are allowed separately in CanExecuteEditDatapoolLink.
        /// </summary>
        private bool CanEditDatapoolLink(IDpItem datapoolItem)
        {
            var isLanguageVariant = datapoolItem.IsLanguageDpItem();
            var isScripted = datapoolItem.IsScriptedValue();
            var isSkin = datapoolItem.IsSkinDpItem();

            return !(isLanguageVariant || isScripted || isSkin);
        }

        private IMenuItemViewModel CreateActionViewModel(string text, object icon, ICommand command)
        {
            var menuItem = new MenuItemViewModel
                {Command = command, Icon = icon, Header = text};
            return menuItem;
        }

        /// <summary>
        /// Opens the link dialog over the workbench, anchored at the command parameter. Choosing a
        /// target calls SetDatapoolLink, accepting saves the link value and closes the dialog with
        /// true, and discarding closes it with false. A null item opens nothing.
        /// </summary>
        private void OnEditDatapoolLink(ISourceIndicatorActionsViewModel viewModel, object anchor)
        {
            var datapoolItem = viewModel.DatapoolItem;

            if (datapoolItem is null)
            {
                return;
            }

            var linkSource = new DatapoolLinkSource(datapoolItem);
            var linkViewModel = _datapoolLinkController.CreateOverlayToLink(linkSource, viewModel.ProjectContext,
                (lvm, targetItem, index) => SetDatapoolLink(lvm, datapoolItem, targetItem, index));

            linkViewModel.DialogAnchor = anchor;
            linkViewModel.AcceptCallback = AcceptDatapoolLink;
            linkViewModel.DiscardCallback = DiscardLinkOverlay;

            var workbenchViewModel = viewModel.FindTypedViewModel<IWorkbenchViewModel>();
            _windowManager.ShowDialog(linkViewModel, workbenchViewModel);
        }

        /// <summary>
        /// The link value is saved before the window is closed with a true result, and the view
        /// model is disposed last.
        /// </summary>
        private void AcceptDatapoolLink(DatapoolLinkViewModel viewModel)
        {
            _datapoolLinkController.SetLinkValue(viewModel);
            _windowManager.SetDialogResultAndCloseWindow(true, viewModel);
            viewModel.Dispose();
        }

        private void DiscardLinkOverlay(AbstractLinkViewModel viewModel)
        {
            _windowManager.SetDialogResultAndCloseWindow(false, viewModel);
            viewModel.Dispose();
        }

        /// <summary>
        /// Writes the link in synchronous mode and disposes the link view model inside the same
        /// write action, right after the service call.
        /// </summary>
        private void SetDatapoolLink(DatapoolLinkViewModel linkViewModel, IDpItem sourceItem, IDpItem targetItem,
            ModelValue index)
        {
            ModelAction.Execute(linkViewModel.ProjectContext, session =>
            {
                _datapoolService.SetDatapoolLink(session, linkViewModel.ProjectContext, sourceItem, targetItem, index);
                linkViewModel.Dispose();
            }, Model.Actions.ExecutionMode.Synchronous);
        }

        private async Task OnRemoveDatapoolLink(ISourceIndicatorActionsViewModel viewModel)
        {
            await ExecuteModelAction(viewModel, session =>
                _datapoolService.RemoveDatapoolLink(session, viewModel.ProjectContext,
                    viewModel.DatapoolItem));
        }

        private async Task OnConvertToScript(ISourceIndicatorActionsViewModel viewModel)
        {
            await ExecuteModelAction(viewModel, session =>
                _datapoolService.ConvertToScript(session, viewModel.ProjectContext, viewModel.DatapoolItem));
        }

        private async Task OnConvertToPlainValue(ISourceIndicatorActionsViewModel viewModel)
        {
            await ExecuteModelAction(viewModel, session =>
                _datapoolService.ConvertToPlainValue(session, viewModel.ProjectContext, viewModel.DatapoolItem));
        }

        private async Task AddLanguageSupport(ISourceIndicatorActionsViewModel viewModel)
        {
            await ExecuteModelAction(viewModel, session =>
                _datapoolService.AddLanguageSupport(session, viewModel.ProjectContext, viewModel.DatapoolItem));
        }

        private async Task RemoveLanguageSupport(ISourceIndicatorActionsViewModel viewModel)
        {
            await ExecuteModelAction(viewModel, session =>
                _datapoolService.RemoveLanguageSupport(session, viewModel.ProjectContext, viewModel.DatapoolItem));
        }

        private async Task AddSkinSupport(ISourceIndicatorActionsViewModel viewModel)
        {
            await ExecuteModelAction(viewModel, session =>
                _datapoolService.AddSkinSupport(session, viewModel.ProjectContext, viewModel.DatapoolItem));
        }

        private async Task RemoveSkinSupport(ISourceIndicatorActionsViewModel viewModel)
        {
            await ExecuteModelAction(viewModel, session =>
                _datapoolService.RemoveSkinSupport(session, viewModel.ProjectContext, viewModel.DatapoolItem));
        }


        /// <summary>
        /// Shared wrapper for the item actions above. A null datapool item gives an already
        /// completed task with no write. Otherwise the action runs through ModelAction.Execute
        /// without an explicit execution mode.
        /// </summary>
        private Task ExecuteModelAction(ISourceIndicatorActionsViewModel viewModel, Action<IWriteSession> action)
        {
            var datapoolItem = viewModel.DatapoolItem;
            if (datapoolItem is null)
            {
                return TaskManager.TaskExtensions.CompletedTask;
            }

            return ModelAction.Execute(viewModel.ProjectContext, action);
        }
    }
}
