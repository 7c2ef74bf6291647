/*
 * Orders search result items by category: null items first, then by ascending category filter
 * order, then by category name.
 */
using System.Collections.Generic;
using Jaldanex.Guide.Interop;
using Jaldanex.Guide.Studio.Search.ViewModels;

namespace Jaldanex.Guide.Studio.Search.Comparers
{
    internal class SearchCategoryComparer : Comparer<SearchResultItemViewModel>
    {
        public override int Compare(SearchResultItemViewModel x, SearchResultItemViewModel y)
        {
            if (x == null)
            {
                if (y != null)
                {
                    return -1;
                }
                return 0;
            }
            if (y == null)
            {
                return 1;
            }
            // When the orders match (result 0), category names break the tie.
            var result = x.CategoryFilter.Order - y.CategoryFilter.Order;
            if (result != 0)
            {
                return result;
            }
            // The Windows logical comparison treats digit runs as numbers, so "Cat2" sorts before
            // "Cat10".
            return WinApi.StrCmpLogicalW(x.CategoryFilter.Category.Name, y.CategoryFilter.Category.Name);
        }
    }
}
