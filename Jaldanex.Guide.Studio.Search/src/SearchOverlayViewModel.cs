/*
 * View model of the search overlay. Search and ReferenceSearch build result items through the
 * result factories and replace Results with them; a part is kept only if its category has an entry
 * in Filters. ResultsView sorts the results and hides those whose category filter is unchecked,
 * and UpdateCategoryFilter reapplies it. Both searches record the checked-out version, and
 * SetResults clears both selections. The commands are set from outside, and SelectFirstResult and
 * the views run them only when they exist and can execute.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Model.Actions.Search;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.UI.Search;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// The search overlay: the results of the last search, grouped and filtered by category, the references
    /// and the preview of the selected result. The search controller sets its commands.
    /// </summary>
    public class SearchOverlayViewModel : ViewModel
    {
        private bool _isOpen;
        private string _title;
        private SearchResultItemViewModel _selectedResult;
        private SearchResultItemViewModel _selectedReference;
        private ISearchPreviewViewModel _preview;

        public SearchOverlayViewModel()
        {
            Results = new ObservableCollection<SearchResultItemViewModel>();
            // Results without a CategoryFilter, or with IsChecked null, stay visible, since only
            // an explicit false hides them.
            ResultsView = new ListCollectionView(Results)
            {
                CustomSort = new SearchResultComparer(),
                Filter = item => ((SearchResultItemViewModel)item).CategoryFilter?.IsChecked != false
            };
        }

        /// <summary>
        /// FilterItems exposes this same collection publicly as plain objects. CreateResult drops
        /// any part whose category has no entry here, so this list limits which categories can
        /// appear.
        /// </summary>
        internal ObservableCollection<SearchCategoryFilterViewModel> Filters { get; } = new ObservableCollection<SearchCategoryFilterViewModel>();

        public IEnumerable<object> FilterItems => Filters;

        public ObservableCollection<SearchResultItemViewModel> Results { get; }

        /// <summary>The results of the shown categories, sorted by category and name.</summary>
        public ListCollectionView ResultsView { get; }

        public bool IsOpen
        {
            get => _isOpen;
            set => SetProperty(ref _isOpen, value);
        }

        /// <summary>"Search results" or "Reference of '...'".</summary>
        public string Title
        {
            get => _title;
            private set => SetProperty(ref _title, value);
        }

        public SearchResultItemViewModel SelectedResult
        {
            get => _selectedResult;
            set => SetProperty(ref _selectedResult, value);
        }

        public SearchResultItemViewModel SelectedReference
        {
            get => _selectedReference;
            set => SetProperty(ref _selectedReference, value);
        }

        public ISearchPreviewViewModel Preview
        {
            get => _preview;
            set => SetProperty(ref _preview, value);
        }

        /// <summary>The part the preview shows.</summary>
        public IModelPart PreviewPart { get; set; }

        /// <summary>The search to run again on refresh.</summary>
        public Func<Task> LastSearchAction { get; set; }

        /// <summary>The version of the model the shown results were found in.</summary>
        public IVersion SearchedVersion { get; private set; }

        public EventHandler<LifeCycleEventArgs> OnResultLifecycleChanged { get; set; }

        public ICommand SelectResultCommand { get; set; }

        public ICommand FocusResultCommand { get; set; }

        public ICommand SelectReferenceCommand { get; set; }

        public ICommand FocusReferenceCommand { get; set; }

        public ICommand JumpToElementCommand { get; set; }

        public ICommand CloseOverlayCommand { get; set; }

        public ICommand RefreshOverlayCommand { get; set; }

        internal async Task Search(ISearchService searchService, IProjectContext projectContext, string searchText,
            SearchResultFactories resultFactories, IDispatcher dispatcher)
        {
            // The version is taken before the search runs, so it is the version the results were
            // found in, even if the model changes during the await.
            SearchedVersion = projectContext.DatabaseView?.CheckedOutVersion;
            // Blank or whitespace text skips the search service; the empty list then clears the
            // previous results.
            IEnumerable<IModelPart> parts = string.IsNullOrWhiteSpace(searchText)
                ? Enumerable.Empty<IModelPart>()
                : await searchService.SearchAsync(projectContext, searchText, new SearchOptions());
            // Items are built on the calling thread, and parts with no matching factory or filter
            // are dropped.
            var results = parts.Select(part => CreateResult(projectContext, part, resultFactories)).Where(r => r != null).ToList();
            // Results are replaced through the dispatcher, because the view is bound to this
            // collection.
            await dispatcher.InvokeAsync(() => SetResults(Resources.SearchResults_Title, results));
        }

        /// <summary>Shows the part as the one result; selecting it lists its references.</summary>
        internal Task ReferenceSearch(IProjectContext projectContext, IModelPart modelPart, SearchResultFactories resultFactories)
        {
            SearchedVersion = projectContext.DatabaseView?.CheckedOutVersion;
            // When no factory or filter matches, the item is built directly without Type or
            // CategoryFilter, so the view filter never hides it.
            var result = CreateResult(projectContext, modelPart, resultFactories) ?? new SearchResultItemViewModel
            {
                Part = modelPart,
                IconPart = modelPart,
                JumpTarget = modelPart,
                Name = (modelPart as INamedModelElement)?.Name ?? string.Empty,
                Namespace = modelPart.GetNamespace()?.ToFullName(projectContext)
            };
            // Unlike Search, this runs SetResults on the calling thread.
            SetResults(string.Format(Resources.SearchBox_ReferenceSearch, result.Name), new[] { result });
            // Running SelectResultCommand on the single result is what brings up its references.
            SelectFirstResult();
            return Task.CompletedTask;
        }

        internal void UpdateCategoryFilter(SearchCategory category)
        {
            // Re-runs the filter and sort over all results, so results of a toggled category
            // appear or disappear.
            ResultsView.Refresh();
        }

        internal void SelectFirstResult()
        {
            // The first item is taken in view order, after sorting and filtering; it is null when
            // nothing is visible, and the command's CanExecute decides whether null is accepted.
            var first = ResultsView.Cast<SearchResultItemViewModel>().FirstOrDefault();
            if (SelectResultCommand?.CanExecute(first) == true)
            {
                SelectResultCommand.Execute(first);
            }
        }

        private SearchResultItemViewModel CreateResult(IProjectContext projectContext, IModelPart part, SearchResultFactories resultFactories)
        {
            var factory = resultFactories.GetResultFactory(part, projectContext);
            var category = factory?.GetResultCategory(projectContext, part);
            // SearchCategory does not override Equals, so this compares by reference and needs the
            // same instance the factory returned.
            var filter = Filters.FirstOrDefault(f => Equals(f.Category, category));
            if (filter == null)
            {
                return null;
            }

            return new SearchResultItemViewModel
            {
                Part = part,
                IconPart = factory.GetIconPart(projectContext, part),
                JumpTarget = factory.GetJumpTarget(projectContext, part),
                Name = factory.GetResultName(projectContext, part),
                Namespace = part.GetNamespace()?.ToFullName(projectContext),
                Type = category.Name,
                CategoryFilter = filter
            };
        }

        private void SetResults(string title, IEnumerable<SearchResultItemViewModel> results)
        {
            // Old items are detached from this overlay before they leave the collection.
            foreach (var result in Results)
            {
                result.Parent = null;
            }

            Results.Clear();
            foreach (var result in results)
            {
                result.Parent = this;
                Results.Add(result);
            }

            Title = title;
            // Both selections are cleared, since they may point to items that have just been
            // removed.
            SelectedResult = null;
            SelectedReference = null;
        }
    }
}
