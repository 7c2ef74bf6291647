/*
 * Wraps one asset for the asset list and builds its drag data; AbsolutePath relies on an
 * AssetComponentViewModel above it, which sets Parent when it creates the view model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Tools;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.Assets.ViewModels {
    public class AssetViewModel : ViewModel {
        private IEnumerable<IMenuItemViewModel> _contextActions;
        public IAsset Asset { get; }

        public IProjectContext ProjectContext { get; }

        public string Path => Asset.Path;

        /// <summary>
        /// Resolves the component through FindTypedViewModel and joins its project folder path with
        /// the asset's relative path; with no such component the result is an empty string, not
        /// null.
        /// </summary>
        public string AbsolutePath {
            get {
                AssetComponentViewModel componentViewModel = this.FindTypedViewModel<AssetComponentViewModel>();
                
                if (componentViewModel == null) {
                    return string.Empty;
                }

                return System.IO.Path.Combine(componentViewModel.ResourceParentPath, Path);
            }
        }

        public IEnumerable<IMenuItemViewModel> ContextActions {
            // An unset value reads as an empty sequence, so callers never see null.
            get => _contextActions ?? Enumerable.Empty<IMenuItemViewModel>();
            set => SetProperty(ref _contextActions, value);
        }

        public AssetViewModel(IAsset asset, IProjectContext projectContext) {
            Asset = asset;
            ProjectContext = projectContext;
        }

        public IDataObject CreateDragData() {
            var dragData = new DisposableDataObject();
            dragData.SetAsset(Asset);
            return dragData;
        }
    }
}
