/*
 * Orders search result items with null items first. Items from different category filters, or
 * where x has no filter, are compared by name in logical order. Items sharing one filter are
 * compared by that filter's own comparer.
 */
using System.Collections.Generic;
using Jaldanex.Guide.Interop;
using Jaldanex.Guide.Studio.Search.ViewModels;

namespace Jaldanex.Guide.Studio.Search.Comparers
{
    internal class SearchResultNameComparer : Comparer<SearchResultItemViewModel>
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
            // The static Equals treats two null filters as equal and a null against a non-null as
            // unequal. So reaching the last line means both items hold the same non-null filter.
            if (x.CategoryFilter == null || !Equals(x.CategoryFilter, y.CategoryFilter))
            {
                return WinApi.StrCmpLogicalW(x.Name, y.Name);
            }
            return x.CategoryFilter.CategoryComparer.Compare(x, y);
        }
    }
}
