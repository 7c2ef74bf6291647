using System;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Event arguments telling whether a search result is available.
    /// </summary>
    internal class SearchResultEventArgs : EventArgs
    {
        public bool HasSearchResult { get; }

        public SearchResultEventArgs(bool hasSearchResult)
        {
            HasSearchResult = hasSearchResult;
        }
    }
}
