/*
 * Connects a search overlay view model to the search service, the result factories and navigation.
 * Init adds one filter per category and assigns the overlay's commands. Selecting a result shows a
 * preview of its model part and loads its references once. The preview is owned here: replacing or
 * clearing it disposes the old one and moves a lifecycle subscription to the new part's nearest
 * model element, so a change to that element rebuilds the preview. SearchAsync and
 * ReferenceSearchAsync store the search they run, so the refresh command can repeat it once the
 * checked-out database version has changed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Jaldanex.Guide.Studio.Model.Actions.Search;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Search.ViewModels;
using Jaldanex.Guide.Studio.Utilities;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using Prism.Commands;
using System.Threading.Tasks;
using System.Windows;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Jaldanex.Guide.Studio.Search.Controller
{
    /// <summary>
    /// The search controller.
    /// </summary>
    /// <seealso cref="ISearchController" />
    [Export(typeof(ISearchController))]
    internal class SearchController : ISearchController
    {
        private readonly ISearchService _searchService;
        private readonly INavigationController _navigationController;
        /// <summary>
        /// Holds the imported categories sorted by Order, so Init adds the filters in that order.
        /// </summary>
        private readonly IList<SearchCategory> _searchCategories;
        private readonly IWindowManager _windowManager;
        /// <summary>
        /// Groups the result, reference and preview factories used to pick a factory for a given
        /// model part.
        /// </summary>
        private readonly SearchResultFactories _resultFactories;
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Set while a result selection is being handled, including while reference loading is
        /// awaited. Calls made in that window are ignored.
        /// </summary>
        private bool _updatingSelectedResult;

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchController"/> class.
        /// </summary>
        /// <param name="searchService">The search service.</param>
        /// <param name="navigationController">The navigation controller.</param>
        /// <param name="searchCategories">The search categories.</param>
        /// <param name="resultFactories">The search result factories.</param>
        /// <param name="referenceResultFactories">The reference search result factories.</param>
        /// <param name="previewFactories">The preview factories.</param>
        /// <param name="windowManager">The window manager.</param>
        /// <param name="dispatcher">The UI dispatcher.</param>
        [ImportingConstructor]
        public SearchController(
            ISearchService searchService,
            INavigationController navigationController,
            [ImportMany] IEnumerable<SearchCategory> searchCategories,
            [ImportMany] IEnumerable<ISearchResultFactory> resultFactories,
            [ImportMany] IEnumerable<IReferenceSearchResultFactory> referenceResultFactories,
            [ImportMany] IEnumerable<ISearchPreviewFactory> previewFactories,
            IWindowManager windowManager,
            IDispatcher dispatcher)
        {
            _searchService = searchService;
            _navigationController = navigationController;
            // OrderBy is a stable sort, so categories with equal Order keep their import order.
            _searchCategories =
                searchCategories
                .OrderBy(c => c.Order)
                .ToList();
            _windowManager = windowManager;
            _resultFactories = new SearchResultFactories(
                resultFactories,
                referenceResultFactories,
                previewFactories);
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// Initializes the specified search overlay view model.
        /// </summary>
        /// <param name="overlayViewModel">The overlay view model.</param>
        /// <param name="projectContext">The project context.</param>
        /// <exception cref="ArgumentNullException">Arguments may not be null.</exception>
        public void Init(
            SearchOverlayViewModel overlayViewModel,
            IProjectContext projectContext)
        {
            // Both arguments are checked before any command or event handler is attached.
            Precondition.IsNotNull(overlayViewModel, nameof(overlayViewModel));
            Precondition.IsNotNull(projectContext, nameof(projectContext));
            foreach (var category in _searchCategories)
            {
                AddCategory(overlayViewModel, category, projectContext);
            }
            // The preview part is captured before ClearPreview resets PreviewPart to null. Because
            // PreviewPart is then null, the equality check in UpdatePreview cannot short-circuit.
            // The preview is rebuilt: a dead preview if the part is no longer alive, otherwise a
            // fresh one.
            overlayViewModel.OnResultLifecycleChanged = (sender, args) =>
            {
                var previewPart = overlayViewModel.PreviewPart;
                ClearPreview(overlayViewModel);
                UpdatePreview(
                    overlayViewModel,
                    projectContext,
                    previewPart);
            };
            // The command's argument may be any object. Anything that is not a
            // SearchResultItemViewModel is handled as "no selection".
            overlayViewModel.SelectResultCommand = new DelegateCommand<object>(
                async viewModel => await OnSelectResult(
                    overlayViewModel,
                    projectContext,
                    viewModel));
            overlayViewModel.FocusResultCommand = new DelegateCommand(
                () => OnFocusResult(
                    overlayViewModel,
                    projectContext));
            overlayViewModel.FocusReferenceCommand = new DelegateCommand(
                () => OnFocusReference(
                    overlayViewModel,
                    projectContext));
            overlayViewModel.SelectReferenceCommand = new DelegateCommand<SelectionChangedEventArgs>(
                (eventArgs) => OnSelectReference(
                    overlayViewModel,
                    projectContext,
                    eventArgs));
            // CanJumpToElement is the can-execute check, so the jump is offered only while the
            // target is alive.
            overlayViewModel.JumpToElementCommand = new DelegateCommand<SearchResultItemViewModel>(
                result => JumpToElement(
                    overlayViewModel,
                    result),
                CanJumpToElement);
            overlayViewModel.CloseOverlayCommand = new DelegateCommand(() =>
            {
                overlayViewModel.IsOpen = false;
            });
            // Kept in a local so the VersionCompleted handler below can re-evaluate
            // CanRefreshSearch whenever a database version completes.
            var refreshOverlayCommand = new DelegateCommand(
                () => OnRefreshResult(overlayViewModel),
                () => CanRefreshSearch(
                    overlayViewModel,
                    projectContext));
            overlayViewModel.RefreshOverlayCommand = refreshOverlayCommand;
            projectContext.DatabaseView.VersionCompleted += (sender, args) =>
            {
                refreshOverlayCommand.RaiseCanExecuteChanged();
            };
        }

        private async Task OnSelectResult(
            SearchOverlayViewModel overlayViewModel,
            IProjectContext projectContext,
            object viewModel)
        {
            // A second selection made while the first is still awaiting its reference search is
            // dropped, not queued.
            if (_updatingSelectedResult)
            {
                return;
            }
            _updatingSelectedResult = true;
            try
            {
                var selectedResultItem = viewModel as SearchResultItemViewModel;
                // SelectedResult is assigned before any preview work, even when it becomes null.
                overlayViewModel.SelectedResult = selectedResultItem;
                if (selectedResultItem != null)
                {
                    await SelectResultItemAsync(
                        overlayViewModel,
                        projectContext,
                        selectedResultItem);
                }
                else
                {
                    SelectEmptyResult(overlayViewModel);
                }
            }
            finally
            {
                // Runs in finally so an exception from the reference search cannot leave further
                // selections blocked.
                _updatingSelectedResult = false;
            }
        }

        private async Task SelectResultItemAsync(
            SearchOverlayViewModel overlayViewModel,
            IProjectContext projectContext,
            SearchResultItemViewModel selectedResultItem)
        {
            selectedResultItem.IsSelected = true;
            // The preview is shown before references are awaited, so it does not wait on the
            // reference search.
            UpdatePreview(
                overlayViewModel,
                projectContext,
                selectedResultItem);
            await UpdateReferencesAsync(
                projectContext,
                selectedResultItem);
        }

        private void SelectEmptyResult(SearchOverlayViewModel overlayViewModel)
        {
            ClearPreview(overlayViewModel);
        }

        private void OnFocusResult(
            SearchOverlayViewModel overlayViewModel,
            IProjectContext projectContext)
        {
            // When the part is already previewed, UpdatePreview returns at once, so refocusing
            // causes no rebuild.
            var selectedItem = overlayViewModel.SelectedResult;
            UpdatePreview(
                overlayViewModel,
                projectContext,
                selectedItem);
        }

        private void OnSelectReference(
            SearchOverlayViewModel overlayViewModel,
            IProjectContext projectContext,
            SelectionChangedEventArgs eventArgs)
        {
            // Only a single added item counts as a reference selection. Zero items or several
            // items clear both the selected reference and the preview.
            if (eventArgs.AddedItems != null && eventArgs.AddedItems.Count == 1)
            {
                // If the added item is not a result view model, selectedItem is null.
                // SelectedReference is then null and UpdatePreview leaves the current preview
                // unchanged.
                var selectedItem = eventArgs.AddedItems[0] as SearchResultItemViewModel;
                overlayViewModel.SelectedReference = selectedItem;
                UpdatePreview(
                    overlayViewModel,
                    projectContext,
                    selectedItem);
            }
            else
            {
                overlayViewModel.SelectedReference = null;
                ClearPreview(overlayViewModel);
            }
        }

        private void OnFocusReference(
            SearchOverlayViewModel overlayViewModel,
            IProjectContext projectContext)
        {
            var selectedItem = overlayViewModel.SelectedReference;
            UpdatePreview(
                overlayViewModel,
                projectContext,
                selectedItem);
        }

        private async Task UpdateReferencesAsync(
            IProjectContext projectContext,
            SearchResultItemViewModel resultItem)
        {
            // The flag is set before the await, so a second call during the search does not start
            // another one.
            if (resultItem.ReferencesSearchPerformed)
            {
                return;
            }
            resultItem.ReferencesSearchPerformed = true;
            var searchResults = await _searchService.ReferenceSearchAsync(projectContext, resultItem.Part, new SearchOptions());
            var references = searchResults;
            // Virtual references come from the factories rather than the search service and are
            // appended after the service results.
            var virtualReferences = _resultFactories.GetVirtualReferences(resultItem.Part, projectContext);
            var allReferences = references.Concat(virtualReferences);
            SetReferences(projectContext, resultItem, allReferences);
        }

        private void SetReferences(
            IProjectContext projectContext,
            SearchResultItemViewModel resultItem,
            IEnumerable<IModelPart> referencePaths)
        {
            var searchItems = new ObservableCollection<SearchResultItemViewModel>();
            foreach (var referencePath in referencePaths)
            {
                // Parts that no reference factory handles are skipped and get no entry.
                var factory = _resultFactories.GetReferenceResultFactory(referencePath, projectContext);
                if (factory != null)
                {
                    SearchResultItemViewModel searchResult = CreateReferenceSearchResult(projectContext, referencePath, factory);
                    searchItems.Add(searchResult);
                }
            }
            // The whole collection is replaced, not merged with earlier references.
            resultItem.References = searchItems;
        }

        private SearchResultItemViewModel CreateReferenceSearchResult(
                IProjectContext projectContext,
                IModelPart referencePath,
                IReferenceSearchResultFactory factory)
        {
            // The item's Part and Namespace describe the referencing part the factory returns, not
            // the reference path itself. The jump target and icon are resolved separately.
            var referencingPath = factory.GetReferencingPart(projectContext, referencePath);
            var iconPart = factory.GetReferenceIconPart(projectContext, referencePath);
            var jumpTarget = factory.GetReferenceJumpTarget(projectContext, referencePath);
            var name = factory.GetReferenceName(projectContext, referencePath);
            var type = factory.GetResultType(projectContext, referencePath);
            var referenceType = factory.GetReferenceType(projectContext, referencePath);
            var ns = referencingPath.GetNamespace().ToFullName(projectContext);
            var result = new SearchResultItemViewModel
            {
                Part = referencingPath,
                Namespace = ns,
                IconPart = iconPart,
                JumpTarget = jumpTarget,
                Name = name,
                Type = type,
                ReferenceType = referenceType
            };
            return result;
        }

        private bool CanJumpToElement(SearchResultItemViewModel result)
        {
            // Reads JumpTarget without a null check, so a result without a jump target cannot be
            // checked here.
            return result.JumpTarget.IsAlive;
        }

        private void JumpToElement(
            SearchOverlayViewModel overlayViewModel,
            SearchResultItemViewModel result)
        {
            // The overlay closes immediately. Navigation is then queued on the UI dispatcher in
            // the background.
            overlayViewModel.IsOpen = false;
            _dispatcher.InvokeUiBackgroundAsync(() => NavigateToPath(overlayViewModel, result.JumpTarget));
        }

        private bool CanRefreshSearch(SearchOverlayViewModel viewModel, IProjectContext projectContext)
        {
            // The versions are compared by reference. For example, after a search on version A,
            // refresh is enabled once the checked-out version object is no longer A.
            return viewModel.LastSearchAction != null &&
                !ReferenceEquals(projectContext.DatabaseView.CheckedOutVersion, viewModel.SearchedVersion);
        }

        private void OnRefreshResult(SearchOverlayViewModel overlayViewModel)
        {
            // Calls the stored action directly, not through ExecuteSearch. The returned task is
            // not awaited here.
            overlayViewModel.LastSearchAction();
        }

        private void NavigateToPath(
            SearchOverlayViewModel overlayViewModel,
            IModelPart modelPart)
        {
            // The workbench is found from the overlay view model and passed with the part to the
            // navigation controller.
            var workbenchViewModel = overlayViewModel.FindTypedViewModel<IWorkbenchViewModel>();
            _navigationController.JumpTo(modelPart, workbenchViewModel);
        }

        private void AddCategory(SearchOverlayViewModel overlayViewModel, SearchCategory category, IProjectContext projectContext)
        {
            var categoryFilterViewModel = new SearchCategoryFilterViewModel(category, projectContext);
            // Each filter gets its own command that captures that filter and the overlay.
            categoryFilterViewModel.Command = new DelegateCommand(() => OnToggleVisibility(categoryFilterViewModel, overlayViewModel));
            overlayViewModel.Filters.Add(categoryFilterViewModel);
        }

        private void OnToggleVisibility(
            SearchCategoryFilterViewModel filterViewModel,
            SearchOverlayViewModel overlayViewModel)
        {
            var category = filterViewModel.Category;
            // Measured before UpdateCategoryFilter, so the result reflects the selection at the
            // moment of the click.
            var selectedResultInCategory = IsSelectedResultInCategory(category, overlayViewModel);
            overlayViewModel.UpdateCategoryFilter(category);
            // Only hiding a category, which leaves it unchecked, and only when it holds the
            // current selection, moves the selection to the first result.
            if (!filterViewModel.IsChecked && selectedResultInCategory)
            {
                overlayViewModel.SelectFirstResult();
            }
        }

        private bool IsSelectedResultInCategory(SearchCategory category, SearchOverlayViewModel overlayViewModel)
        {
            // With no selected result the left side is null. This is false unless category is also
            // null.
            return Equals(
                overlayViewModel.SelectedResult?.CategoryFilter.Category,
                category);
        }

        private void UpdatePreview(
            SearchOverlayViewModel overlayViewModel,
            IProjectContext projectContext,
            SearchResultItemViewModel selectedItem)
        {
            // A null item leaves the current preview untouched. This differs from a null part in
            // the overload below, which clears it.
            if (selectedItem == null)
            {
                return;
            }
            var modelPart = selectedItem.Part;
            UpdatePreview(
                    overlayViewModel,
                    projectContext,
                    modelPart);
        }

        private void UpdatePreview(
            SearchOverlayViewModel overlayViewModel,
            IProjectContext projectContext,
            IModelPart modelPart)
        {
            // Equals treats two nulls as equal, so clearing an already empty preview does nothing.
            if (Equals(modelPart, overlayViewModel.PreviewPart))
            {
                return;
            }
            if (modelPart == null)
            {
                ClearPreview(overlayViewModel);
            }
            else if (!modelPart.IsAlive)
            {
                // A part that is no longer alive gets the shared dead-preview model instead of
                // calling a factory.
                SetPreview(overlayViewModel, modelPart, DeadPreviewViewModel.Instance);
            }
            else
            {
                var selectionViewModel = CreatePreview(projectContext, modelPart);
                if (selectionViewModel == null)
                {
                    // A null from CreatePreview means the factory threw, so the preview is cleared
                    // instead of shown.
                    ClearPreview(overlayViewModel);
                }
                else
                {
                    SetPreview(overlayViewModel, modelPart, selectionViewModel);
                }
            }
        }

        /// <summary>
        /// Returns the shared no-preview model when no factory matches the part. Any exception from
        /// the lookup or the factory becomes null.
        /// </summary>
        public ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart)
        {
            try
            {
                var factory = _resultFactories.GetPreviewFactory(modelPart, projectContext);
                var selectionViewModel = factory != null
                    ? factory.CreatePreview(projectContext, modelPart)
                    : NoPreviewViewModel.Instance;
                return selectionViewModel;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void ClearPreview(SearchOverlayViewModel overlayViewModel)
        {
            // Unsubscribes using the old PreviewPart before it is overwritten. Otherwise the
            // handler would stay attached to the old element.
            UnsubscribePreview(overlayViewModel, overlayViewModel.PreviewPart);
            DisposePreview(overlayViewModel);
            // The disposed preview is detached so it is not disposed again or shown.
            overlayViewModel.Preview = null;
            overlayViewModel.PreviewPart = null;
        }

        private void SetPreview(
            SearchOverlayViewModel overlayViewModel,
            IModelPart modelPart,
            ISearchPreviewViewModel previewViewModel)
        {
            // Uses the same order as ClearPreview: detach from the old part, dispose the old
            // preview, then subscribe on the new part last.
            UnsubscribePreview(overlayViewModel, overlayViewModel.PreviewPart);
            DisposePreview(overlayViewModel);
            overlayViewModel.Preview = previewViewModel;
            overlayViewModel.PreviewPart = modelPart;
            SubscribePreview(overlayViewModel, modelPart);
        }

        private void DisposePreview(SearchOverlayViewModel overlayViewModel)
        {
            // Does nothing when there is no current preview.
            overlayViewModel.Preview?.Dispose();
        }

        private void SubscribePreview(SearchOverlayViewModel overlayViewModel, IModelPart modelPart)
        {
            // Optional turns a null part into None, so no subscription happens. Subscribe and
            // unsubscribe resolve the nearest element the same way, so they pair on the same
            // element.
            var nearestPartOption = Optional(modelPart).Select(p => p.GetNearest<IModelElement>());
            nearestPartOption.IfSome(e => e.LifeCycleChanged += overlayViewModel.OnResultLifecycleChanged);
        }

        private void UnsubscribePreview(SearchOverlayViewModel overlayViewModel, IModelPart modelPart)
        {
            var nearestPartOption = Optional(modelPart).Select(p => p.GetNearest<IModelElement>());
            nearestPartOption.IfSome(e => e.LifeCycleChanged -= overlayViewModel.OnResultLifecycleChanged);
        }

        public Task SearchAsync(SearchBoxViewModel searchBoxViewModel, IProjectContext projectContext)
        {
            var overlayViewModel = searchBoxViewModel.Overlay;
            var searchText = searchBoxViewModel.SearchText;
            // The search text is read now and captured, so a refresh repeats this text even if the
            // box has changed since.
            Func<Task> searchAction = () => overlayViewModel.Search(_searchService, projectContext, searchText, _resultFactories, _dispatcher);
            return ExecuteSearch(overlayViewModel, searchAction);
        }

        public Task ReferenceSearchAsync(SearchBoxViewModel searchBoxViewModel, IModelPart modelPart, IProjectContext projectContext)
        {
            // The text is cleared inside the scope SuppressSearch returns, and that scope ends
            // right after.
            using (searchBoxViewModel.SuppressSearch())
            {
                searchBoxViewModel.SearchText = string.Empty;
            }
            var overlayViewModel = searchBoxViewModel.Overlay;
            // The overlay is opened before the reference search starts.
            overlayViewModel.IsOpen = true;
            Func<Task> searchAction = () => overlayViewModel.ReferenceSearch(projectContext, modelPart, _resultFactories);
            return ExecuteSearch(overlayViewModel, searchAction);
        }

        private Task ExecuteSearch(SearchOverlayViewModel overlayViewModel, Func<Task> searchAction)
        {
            // Stored before running, so the refresh command can repeat the action even while it is
            // still in progress.
            overlayViewModel.LastSearchAction = searchAction;
            return searchAction();
        }

        public void ShowSearchOverlay(SearchBoxViewModel searchBoxViewModel, object overlay, object anchor)
        {
            var workbenchViewModel = searchBoxViewModel.FindTypedViewModel<IWorkbenchViewModel>();
            _windowManager.ShowOverlay(overlay, workbenchViewModel, anchor, false);
        }

        public void HideSearchOverlay(SearchOverlayViewModel searchOverlayViewModel)
        {
            _windowManager.CloseOverlay();
        }
    }
}
