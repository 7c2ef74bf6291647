// Stand-in for the Studio editor (host program, not in this repository): the value a datapool item ends at
// when its value links to other items.
using Jaldanex.Guide.Studio.Model.Elements.Value;

namespace Jaldanex.Guide.Studio.Model.Elements.Datapool
{
    public static class DpItemValues
    {
        public static ModelValue GetTargetValue(this IDpItem item)
        {
            for (int hops = 0; item != null && hops < 100; hops++)
            {
                if (!(item.Value is DatapoolLinkModelValueBase link))
                {
                    return item.Value;
                }

                item = link.Item;
            }

            return null;
        }
    }
}
