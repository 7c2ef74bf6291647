/*
 * Orders search result view models by category Order first. When categories differ but share an
 * order, it compares category names with Windows logical string comparison. Within a single
 * category it uses that category's own item comparer.
 */
using System.Collections;
using Jaldanex.Guide.Interop;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Compares search results to each other.
    /// </summary>
    internal class SearchResultComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            var xViewModel = x as SearchResultItemViewModel;
            var yViewModel = y as SearchResultItemViewModel;

            if (xViewModel == null || yViewModel == null)
            {
                // Any argument that is not a SearchResultItemViewModel compares as equal to
                // everything.
                return 0;
            }

            // For example, orders 1 and 3 give -2, so x sorts first.
            var categoryOrderDifference = xViewModel.CategoryFilter.Order - yViewModel.CategoryFilter.Order;
            if (categoryOrderDifference != 0)
            {
                return categoryOrderDifference;
            }

            if (!Equals(xViewModel.CategoryFilter, yViewModel.CategoryFilter))
            {
                // StrCmpLogicalW compares runs of digits numerically, so "Cat2" sorts before
                // "Cat10".
                return WinApi.StrCmpLogicalW(xViewModel.CategoryFilter.Category.Name, yViewModel.CategoryFilter.Category.Name);
            }

            var xySortOrder = xViewModel.CategoryFilter.CategoryComparer;
            // Results in a category without a comparer compare as equal.
            return xySortOrder != null ? xySortOrder.Compare(x, y) : 0;
        }
    }
}
