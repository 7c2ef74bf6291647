using System.Collections;
using System.Collections.Generic;
using Jaldanex.Guide.Interop;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// A group of search results (e.g. views, templates); exported categories are shown as filters in
    /// <see cref="Order"/>.
    /// </summary>
    public class SearchCategory
    {
        public SearchCategory(string name, string tooltip, string iconKey, int order)
        {
            Name = name;
            Tooltip = tooltip;
            IconKey = iconKey;
            Order = order;
        }

        public string Name { get; }

        public string Tooltip { get; }

        public string IconKey { get; }

        public int Order { get; }

        /// <summary>
        /// Orders the results of this category (<see cref="SearchResultItemViewModel"/>), by default by name.
        /// </summary>
        public virtual IComparer GetItemComparer(IProjectContext projectContext)
        {
            return Comparer<SearchResultItemViewModel>.Create((x, y) => WinApi.StrCmpLogicalW(x?.Name, y?.Name));
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
