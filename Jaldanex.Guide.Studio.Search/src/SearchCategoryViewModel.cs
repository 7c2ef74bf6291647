/*
 * Holds one category of search results for a list view. The items live in a private
 * ObservableCollection and are shown through its default ListCollectionView, sorted by the
 * category's comparer when the category supplies one. Items enter only through AddResult and leave
 * only through ClearResults, and both raise HasResultItems and Count by hand. Selection is
 * exclusive across the category and its items: SetSelection marks either this view model or one
 * item, and hiding the category clears every selection flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Utilities;
using Jaldanex.Guide.Utilities;
using Jaldanex.Guide.Studio.UI.Search;
using Prism.Mvvm;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    internal class SearchCategoryViewModel : ViewModel
    {
        private readonly ObservableCollection<SearchResultItemViewModel> _resultItems;

        private bool _isSearchEnabled;
        private bool _isExpanded;
        private bool _isVisible;
        private IEnumerable<IModelElement> _searchRoots;
        private bool _isSelected;

        public SearchCategory Category { get; private set; }

        public string Name { get { return Category.Name; } }

        public string IconKey { get { return Category.IconKey; } }

        public bool IsSearchEnabled
        {
            get { return _isSearchEnabled; }
            set { SetProperty(ref _isSearchEnabled, value); }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { SetProperty(ref _isExpanded, value); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                // SetProperty returns true only when the value changed, so selection is cleared
                // just when the category turns hidden; the tooltip is re-raised on every set, even
                // an unchanged one.
                if (SetProperty(ref _isVisible, value) && (!IsVisible))
                {
                    DeselectInvisibleItems();
                }
                
                OnPropertyChanged(() => ToolTip);
            }
        }

        private void DeselectInvisibleItems()
        {
            IsSelected = false;
            foreach (var resultItem in _resultItems)
            {
                resultItem.IsSelected = false;
            }
        }

        public ICollectionView Results { get; private set; }

        public int Count
        {
            get
            {
                // Counts through the view rather than the backing collection, and gives 0 while
                // Results is unassigned.
                return Results != null ? ListUtils.Count(Results) : 0;
            }
        }

        public ICommand ToggleVisibilityCommand { get; set; }

        public bool HasResultItems { get { return !Results.IsEmpty; } }

        public IEnumerable<IModelElement> SearchRoots
        {
            get { return _searchRoots; }
            set { SetProperty(ref _searchRoots, value); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }

        public string ToolTip
        {
            get
            {
                if (!IsVisible)
                {
                    // A hidden category offers to show itself and a visible one offers to hide
                    // itself, with the name in lower case.
                    return String.Format(Resources.SearchBox_ShowCategory_ToolTip, GetName());
                }

                return String.Format(Resources.SearchBox_HideCategory_ToolTip, GetName());
            }
        }

        private string GetName()
        {
            // A null category name gives an empty string in the tooltip instead of throwing.
            if (Name == null)
            {
                return string.Empty;
            }

            return Name.ToLower();
        }

        public SearchCategoryViewModel(SearchCategory category, IProjectContext projectContext)
        {
            Precondition.IsNotNull(category, "category");

            Category = category;
            _resultItems = new ObservableCollection<SearchResultItemViewModel>();
            // The cast relies on WPF returning a ListCollectionView as the default view for a
            // list; without a comparer, items keep their insertion order.
            var listView = (ListCollectionView) CollectionViewSource.GetDefaultView(_resultItems);

            var itemComparer = category.GetItemComparer(projectContext);
            if (itemComparer != null)
            {
                listView.CustomSort = itemComparer;
            }

            Results = listView;
        }

        public void ClearResults()
        {
            _resultItems.Clear();
            // These computed properties have no backing field, so each change to the collection
            // must announce them.
            OnPropertyChanged(() => HasResultItems);
            OnPropertyChanged(() => Count);
        }

        public void AddResult(SearchResultItemViewModel vm)
        {
            _resultItems.Add(vm);
            OnPropertyChanged(() => HasResultItems);
            OnPropertyChanged(() => Count);
        }

        public bool IsAnySelected()
        {
            return _resultItems.Any(vm => vm.IsSelected);
        }

        public void SetSelection(object selection)
        {
            // Matching is by reference: null clears every flag, and an item from another category
            // deselects this category and all its items.
            IsSelected = selection == this;
            foreach (var resultItem in _resultItems)
            {
                resultItem.IsSelected = selection == resultItem;
            }
        }
    }
}
