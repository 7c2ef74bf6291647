/*
 * Classifies a DatapoolItem by its implementation type: DatapoolVariable and DatapoolList count as
 * datapool references, and ListElement and ListRange count as list element references.
 */
using Jaldanex.Guide.Monitor.Model.Datapools;

namespace Jaldanex.Guide.Monitor.Ui.DatapoolItems.Utilities
{
	public static class DisplayedDatapoolItemExtensions
	{
		public static bool IsDatapoolReference(this DatapoolItem item)
		{
			return item.ImplementationType.Equals(ImplementationType.DatapoolVariable)
			       || item.ImplementationType.Equals(ImplementationType.DatapoolList);
		}

		public static bool IsListElementReference(this DatapoolItem item)
		{
			return item.ImplementationType.Equals(ImplementationType.ListElement)
			       || item.ImplementationType.Equals(ImplementationType.ListRange);
		}

		public static bool IsLinked(this DatapoolItem item)
		{
			// Any other type, including a plain List, is not linked.
			return IsDatapoolReference(item) || IsListElementReference(item);
		}
	}
}
