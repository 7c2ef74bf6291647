/*
 * Saves and restores which items a DatapoolComponentViewModel displays, keeping only each item's
 * name. Save takes a snapshot of DisplayedDatapoolItems in order. Load looks up each stored name
 * in AvailableDatapoolItems, so those items must be filled in before Load is called.
 */
using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Monitor.Ui.DatapoolItems.ViewModels
{
	public static class DatapoolViewModelPersistency
	{
		public class PersistencyData
		{
			public List<ItemInfo> StoredItemInfo { get; set; }

			public class ItemInfo
			{
				public string Name { get; set; }
			}
		}

		public static System.Type DataType => typeof(PersistencyData);

		public static void Load(object persistencyData, DatapoolComponentViewModel viewModel)
		{
			var state = (PersistencyData) persistencyData;

			foreach (var info in state.StoredItemInfo)
			{
				var item = viewModel
					.AvailableDatapoolItems
					.FirstOrDefault(x => x.Name == info.Name);

				// Stored names with no available match are skipped. When names are duplicated, the
				// first available item wins.
				if (item != null)
					viewModel.DisplayDatapoolItem(item);
			}
		}

		public static object Save(DatapoolComponentViewModel viewModel)
		{
			return new PersistencyData
			{
				StoredItemInfo = viewModel.DisplayedDatapoolItems.Select(CreateItemInfo).ToList()
			};
		}

		private static PersistencyData.ItemInfo CreateItemInfo(IDisplayedDatapoolItemViewModel displayedItem)
		{
			return new PersistencyData.ItemInfo
			{
				Name = displayedItem.DatapoolItemName,
			};
		}
	}
}
