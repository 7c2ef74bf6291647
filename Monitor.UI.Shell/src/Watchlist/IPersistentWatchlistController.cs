/*
 * Internal contract for watch list files: importing one into the shell through the dock
 * controller, exporting the lists of all given dockable components or one persistency object's
 * items, and adding a missing item by component and item name.
 */
using System.Collections.Generic;
using Jaldanex.Guide.Monitor.Ui.Docking;
using Jaldanex.Guide.Monitor.Ui.Persistency;
using Jaldanex.Guide.Monitor.Ui.Shell.ViewModels;

namespace Jaldanex.Guide.Monitor.Ui.Watchlist
{
    internal interface IPersistentWatchlistController
    {
        void ImportWatchList(IShellViewModel shellViewModel, IDockableWindowController dockController);

        void ExportAllWatchLists(ICollection<IDockableWindowViewModel> dockableComponents);

        void ExportDisplayedItemsToFile(string defaultFileName, string dialogTitle, IPersistency viewModel, string contentId);

        void AddMissingWatchListItem(string componentName, string itemName);
    }
}
