// Stand-in for the Studio editor (host program, not in this repository): matching a text against the filter
// text of a Studio panel.
using Jaldanex.Guide.Ui.Misc;

namespace Jaldanex.Guide.Studio
{
    public static class FilterExtensions
    {
        public static bool Filter(this string text, FilterQuery query)
        {
            return FilterUtils.Filter(text, query);
        }
    }
}
