/*
 * Contract for the main window's view model, which holds the dockable windows and the active one,
 * the menus, title, toast area, UI language, recent configurations and layout persistency. It also
 * exposes actions for loading a configuration, importing and exporting watch lists, saving and
 * loading persistency, and resetting the layout.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Monitor.Ui.Docking;
using Jaldanex.Guide.Ui.ViewModels;
using System.Windows.Input;

namespace Jaldanex.Guide.Monitor.Ui.Shell.ViewModels
{
    public interface IShellViewModel : IMainWindowViewModel
    {
        new IEnumerable<IMenuItemViewModel> Menus { get; }

        ObservableCollection<IDockableWindowViewModel> DockableWindowViewModels { get; }

        IDockableWindowViewModel ActiveDockableComponent { get; set; }

        string Title { get; }

        ToastNotificationArea ToastNotificationArea { get; }

        string SelectedUiLanguage { get; }

        new IDockingLayoutPersistency DockingPersistency { get; set; }

        ObservableCollection<IMenuItemViewModel> RecentConfigurations { get; }

        void LoadMonitorConfiguration();

        ICommand ExportAllWatchLists { get; }

        void ImportWatchList();

        void LoadPersistency();

        void SavePersistency();

        void ResetToDefaultLayout();
    }
}
