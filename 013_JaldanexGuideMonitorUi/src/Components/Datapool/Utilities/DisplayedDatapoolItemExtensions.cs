using Jaldanex.Guide.Monitor.Model.Datapools;

namespace Jaldanex.Guide.Monitor.Ui.Components.Datapool.Utilities
{
    internal static class DisplayedDatapoolItemExtensions
    {
        public static bool IsDatapoolReference(this DatapoolItem item)
        {
            return item.ImplementationType.Equals(ImplementationType.DatapoolReferenceBasic) || item.ImplementationType.Equals(ImplementationType.DatapoolReferenceIcon);
        }

        public static bool IsListElementReference(this DatapoolItem item)
        {
            return item.ImplementationType.Equals(ImplementationType.ListElementReferenceBasic) || item.ImplementationType.Equals(ImplementationType.ListElementReferenceIcon);
        }

        public static bool IsLinked(this DatapoolItem item)
        {
            return IsDatapoolReference(item) || IsListElementReference(item);
        }
    }
}
