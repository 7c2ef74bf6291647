/*
 * Splits a filter string at every single space into the parts that FilterUtils matches.
 */
namespace Jaldanex.Guide.Ui.Misc
{
    using System.Collections.Generic;

    public class FilterQuery
    {
        public IReadOnlyList<string> Parts { get; private set; }

        public FilterQuery(string filter)
        {
            this.Parts = filter.Split(' ');
        }
    }
}
