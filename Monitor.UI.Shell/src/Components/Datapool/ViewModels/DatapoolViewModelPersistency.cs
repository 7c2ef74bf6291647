/*
 * Converts a datapool component's displayed items to and from a serializable list of name and
 * internal id pairs. Save records each displayed item in display order. Load matches each stored
 * id against the view model's available items, displays the matches in stored order, and reports
 * each unmatched entry to the watchlist controller by its stored name. DataType names the type
 * that Save returns and Load expects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Ui.Watchlist;

namespace Jaldanex.Guide.Monitor.Ui.Components.Datapool.ViewModels
{
    public class DatapoolViewModelPersistencyData
    {
        public class ItemInfo
        {
            public string Name { get; set; }
            public string InternalItemId { get; set; }
        }

        public List<ItemInfo> StoredItemInfo { get; set; }
    }

    internal static class DatapoolViewModelPersistency
    {
        public static Type DataType => typeof(DatapoolViewModelPersistencyData);

        public static void Load(object persistencyData, DatapoolComponentViewModel viewModel, IPersistentWatchlistController watchlistController)
        {
            // A wrongly typed argument throws InvalidCastException here, and a null argument or a
            // null StoredItemInfo list throws once the loop reads it.
            var componentPersistencyData = (DatapoolViewModelPersistencyData)persistencyData;

            foreach (var info in componentPersistencyData.StoredItemInfo)
            {
                // Matching uses only InternalItemId, and the first available item with that id
                // wins; the stored name is used only in the missing-item report.
                var datapoolItem = viewModel.AvailableDatapoolItems.FirstOrDefault(x => x.InternalItemId == info.InternalItemId);

                if (datapoolItem != null)
                {
                    viewModel.DisplayDatapoolItem(datapoolItem);
                    continue;
                }

                // Items that no longer exist are reported under the label "Datapool item" instead
                // of being dropped silently.
                watchlistController.AddMissingWatchListItem("Datapool item", info.Name);
            }
        }

        private static DatapoolViewModelPersistencyData.ItemInfo CreateItemInfo(IDisplayedDatapoolItemViewModel displayedItem)
        {
            return new DatapoolViewModelPersistencyData.ItemInfo{Name = displayedItem.DatapoolItemName, InternalItemId = displayedItem.DatapoolId};
        }

        public static object Save(DatapoolComponentViewModel viewModel)
        {
            var datapoolComponentViewModelPersistencyData = new DatapoolViewModelPersistencyData();
            // ToList copies the sequence into a new list, so the saved data does not change when
            // the displayed items change later.
            datapoolComponentViewModelPersistencyData.StoredItemInfo = viewModel.DisplayedDatapoolItems.Select(CreateItemInfo).ToList();

            return datapoolComponentViewModelPersistencyData;
        }
    }
}
