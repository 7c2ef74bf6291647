/*
 * Contract for the asset library panel's bindable state: the folder tree and selected folder, the
 * type filters and filter text that feed a filtered asset view, and commands to open a folder and
 * start dragging an asset.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Input;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Assets.ViewModels
{
    public interface IAssetComponentViewModel : IViewModel, INotifyPropertyChanged
    {
        ICommand StartDragCommand { get; set; }
        ObservableCollection<AssetFolderViewModel> Folders { get; }
        IEnumerable<AssetTypeFilterViewModel> AssetTypeFilters { get; }
        ICollectionView FilteredAssets { get; }
        AssetFolderViewModel SelectedFolder { get; set; }
        string ResourceParentPath { get; }
        string FilterText { get; set; }
        ICommand OpenFolderCommand { get; }

        bool FilterVisibility { get; set; }
    }
}
