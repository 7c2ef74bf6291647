/*
 * One asset type of the asset library's filter bar: while checked, assets of the type are shown; the
 * command runs when the check changes.
 */
using System.Windows.Input;
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Assets.ViewModels
{
    public class AssetTypeFilterViewModel : ViewModel
    {
        private bool _isChecked = true;

        public AssetTypeFilterViewModel(IAssetDescription assetDescription, ICommand toggleCommand)
        {
            AssetDescription = assetDescription;
            ToggleCommand = toggleCommand;
        }

        public IAssetDescription AssetDescription { get; }

        public ICommand ToggleCommand { get; }

        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }
    }
}
