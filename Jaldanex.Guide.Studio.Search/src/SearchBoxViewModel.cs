/*
 * Search box of the workbench. Init must run first: it stores the project context, hands the
 * overlay to the controller and hides the overlay through the controller once IsOpen turns false.
 * Until then, SearchCommand cannot execute and typing starts no search. Each search opens the
 * overlay if it is closed, then leaves the work to the controller. SuppressSearch keeps a counter
 * so that text can be set without starting a search.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Search.Controller;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;
using Prism.Commands;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// The search box of the workbench: typing searches the project and opens the overlay with the results;
    /// a reference search shows what refers to a part.
    /// </summary>
    [Export(typeof(ISearchBoxViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class SearchBoxViewModel : ViewModel, ISearchBoxViewModel
    {
        private readonly ISearchController _searchController;
        private IProjectContext _projectContext;
        private string _searchText = string.Empty;
        private int _suppressSearch;

        [ImportingConstructor]
        public SearchBoxViewModel(ISearchController searchController)
        {
            _searchController = searchController;
            Overlay = new SearchOverlayViewModel { Parent = this };
            // CanExecute is false until Init has set the project context.
            SearchCommand = new DelegateCommand(async () => await SearchAsync(), () => _projectContext != null);
        }

        public SearchOverlayViewModel Overlay { get; }

        public ICommand SearchCommand { get; }

        /// <summary>The view element the overlay is shown at (set by the view).</summary>
        public object Anchor { get; set; }

        public string SearchText
        {
            get => _searchText;
            set
            {
                // A search starts only when the text really changed, nothing is suppressing
                // searches and Init has run; null is stored as an empty string, and the returned
                // task is not awaited.
                if (SetProperty(ref _searchText, value ?? string.Empty) && _suppressSearch == 0 && _projectContext != null)
                {
                    SearchAsync();
                }
            }
        }

        public void Init(IWorkbenchViewModel workbench)
        {
            Parent = workbench;
            _projectContext = workbench.ProjectContext;
            _searchController.Init(Overlay, _projectContext);
            // Setting Overlay.IsOpen to false from anywhere triggers the controller's hide, so
            // closing needs only that one property change.
            Overlay.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(SearchOverlayViewModel.IsOpen) && !Overlay.IsOpen)
                {
                    _searchController.HideSearchOverlay(Overlay);
                }
            };
        }

        public Task ReferenceSearchAsync(IModelPart modelPart)
        {
            // The overlay is shown before the reference search begins.
            ShowOverlay();
            return _searchController.ReferenceSearchAsync(this, modelPart, _projectContext);
        }

        /// <summary>Changes of <see cref="SearchText"/> start no search until the result is disposed.</summary>
        public IDisposable SuppressSearch()
        {
            // Suppressions nest: after two calls, disposing one leaves the count at 1 and searches
            // still stay off.
            _suppressSearch++;
            return new Suppression(() => _suppressSearch--);
        }

        private Task SearchAsync()
        {
            ShowOverlay();
            return _searchController.SearchAsync(this, _projectContext);
        }

        private void ShowOverlay()
        {
            // The overlay is shown to the controller only on the change from closed to open; a
            // search while it is open reuses it.
            if (!Overlay.IsOpen)
            {
                Overlay.IsOpen = true;
                _searchController.ShowSearchOverlay(this, Overlay, Anchor);
            }
        }

        private sealed class Suppression : IDisposable
        {
            private Action _end;

            public Suppression(Action end)
            {
                _end = end;
            }

            public void Dispose()
            {
                // Clearing _end makes a second Dispose do nothing, so one suppression lowers the
                // count only once.
                _end?.Invoke();
                _end = null;
            }
        }
    }
}
