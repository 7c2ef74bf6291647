// Stand-in for the Studio editor (host program, not in this repository): orders types for a "create"
// menu by category (single values, then lists); a null between categories stands for a separator.
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Misc
{
    public static class MenuCategorizer
    {
        public static IEnumerable<IType> Categorize(IEnumerable<IType> types)
        {
            var categories = types.GroupBy(type => type is IListType).OrderBy(group => group.Key)
                .Select(group => group.OrderBy(type => type.Name).ToList()).ToList();
            for (int i = 0; i < categories.Count; i++)
            {
                if (i > 0)
                {
                    yield return null;
                }

                foreach (IType type in categories[i])
                {
                    yield return type;
                }
            }
        }
    }
}
