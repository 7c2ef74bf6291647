/*
 * Wraps an asset folder for the folder list and raises a Path change notification whenever the
 * folder reports a path change; Dispose removes that subscription, which otherwise keeps this view
 * model attached to the folder.
 */
using System;

using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Assets.ViewModels {
    public class AssetFolderViewModel : ViewModel, IDisposable {
        private readonly IAssetFolder _folder;

        public string Path => Folder.Path;

        public IAssetFolder Folder => _folder;

        public AssetFolderViewModel(IAssetFolder folder) {
            _folder = folder;
            _folder.PathChanged += OnFolderPathChanged;
        }

        private void OnFolderPathChanged(object sender, PathChangedEventArgs e) {
            OnPropertyChanged<string>(() => Path);
        }

        public void Dispose() {
            if(_folder != null) {
                _folder.PathChanged -= OnFolderPathChanged;
            }
        }
    }
}
