/*
 * Contract for exporting a watch list to a file, with a change event and an export check.
 */
using System;

namespace Jaldanex.Guide.Monitor.Ui.Watchlist
{
    public interface IWatchlistPersistency
    {
        void ExportWatchlistToFile();

        event EventHandler WatchlistChanged;

        bool CanExport();
    }
}
