/*
 * Tests text against a FilterQuery: every part must occur, ignoring case, in the single text or,
 * for the params overload, in at least one of the texts.
 */
namespace Jaldanex.Guide.Ui.Misc
{
    using System;
    using System.Linq;

    public static class FilterUtils
    {
        public static bool Filter(string text, FilterQuery query)
        {
            return query.Parts.All(s => text.IndexOf(s, StringComparison.InvariantCultureIgnoreCase) >= 0);
        }

        public static bool Filter(FilterQuery query, params string[] texts)
        {
            return query.Parts.All(part => texts.Any(text => text.IndexOf(part, StringComparison.InvariantCultureIgnoreCase) >= 0));
        }
    }
}
