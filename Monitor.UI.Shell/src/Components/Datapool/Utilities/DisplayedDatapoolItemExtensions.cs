/*
 * Extension methods that classify a datapool item by its implementation type.
 */
using Jaldanex.Guide.Monitor.Model.Datapools;

namespace Jaldanex.Guide.Monitor.Ui.Components.Datapool.Utilities
{
    internal static class DisplayedDatapoolItemExtensions
    {
        /// <summary>
        /// A datapool reference is either of the two datapool reference kinds.
        /// </summary>
        public static bool IsDatapoolReference(this DatapoolItem item)
        {
            return item.ImplementationType.Equals(ImplementationType.ReferenceDp) || item.ImplementationType.Equals(ImplementationType.ReferenceListDp);
        }

        /// <summary>
        /// A list element reference is either of the two list element reference kinds.
        /// </summary>
        public static bool IsListElementReference(this DatapoolItem item)
        {
            return item.ImplementationType.Equals(ImplementationType.ReferenceListElement) || item.ImplementationType.Equals(ImplementationType.ReferenceListElementDp);
        }

        /// <summary>
        /// IsLinked is true for any of the four reference kinds covered by the two checks above.
        /// </summary>
        public static bool IsLinked(this DatapoolItem item)
        {
            return IsDatapoolReference(item) || IsListElementReference(item);
        }
    }
}
