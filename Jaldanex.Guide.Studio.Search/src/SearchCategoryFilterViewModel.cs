/*
 * Menu item view model that toggles one search category in the search box filter menu. It holds
 * the category, a comparer for sorting items within that category (taken from the category for the
 * project context), and a checked state that starts as true. Whenever IsChecked changes, the
 * header is rebuilt from a hide or show tooltip format filled with the lowercased category
 * tooltip.
 */
using System.Collections;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.UI.Search;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// View model for the <see cref="SearchCategory"/> toggle menu items.
    /// </summary>
    internal class SearchCategoryFilterViewModel : ViewModel, IMenuItemViewModel
    {
        private readonly string _categoryToolTip;
        private object _header;
        private bool _isChecked;
        private bool _isExpanded;

        public SearchCategoryFilterViewModel(SearchCategory category, IProjectContext projectContext)
        {
            Category = category;
            // SearchResultComparer uses this comparer to order results that fall within the same
            // category.
            CategoryComparer = category.GetItemComparer(projectContext);
            IsChecked = true;
            IsExpanded = true;
            // A null tooltip becomes an empty string, so the format call always receives a string;
            // the tooltip is lowercased once, here.
            _categoryToolTip = category.Tooltip?.ToLower() ?? string.Empty;

            UpdateHeader();
        }

        public SearchCategory Category { get; }

        public IComparer CategoryComparer { get; }

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }

        public object Header
        {
            get => _header;
            private set => SetProperty(ref _header, value);
        }

        public object Icon => Category.IconKey;

        public bool IsCheckable => true;

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // UpdateHeader runs only when SetProperty reports a change, so setting the same
                // value again does not rebuild the header.
                if (SetProperty(ref _isChecked, value))
                {
                    UpdateHeader();
                }
            }
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }

        public bool IsVisible => true;

        public bool RecognizesAccessKey { get; set; }

        /// <summary>
        /// Returns null, so this menu item has no child items.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IMenuItemViewModel> Items => null;

        public MenuGroup Group => MenuGroup.Default;

        public int Order => Category.Order;

        public void Dispose()
        {
        }

        private void UpdateHeader()
        {
            // The check state picks the format: checked selects the hide tooltip resource and
            // unchecked selects the show one.
            var visibilityTooltipMask = IsChecked ? Resources.SearchBox_HideCategory_ToolTip : Resources.SearchBox_ShowCategory_ToolTip;
            Header = string.Format(visibilityTooltipMask, _categoryToolTip);
        }
    }
}
