// Stand-in for the Studio editor (host program, not in this repository): collection helpers of the Studio.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Jaldanex.Guide.Studio.Utilities
{
    public static class CollectionExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items)
        {
            return new ObservableCollection<T>(items);
        }
    }
}
