/*
 * Exported through MEF, this factory is tied to the image asset description's Type and creates an
 * ImageAssetViewModel for each asset it is given.
 */
using System.ComponentModel.Composition;

using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Assets.ViewModels {
    [Export(typeof(IAssetViewModelFactory))]
    public class ImageAssetViewModelFactory : IAssetViewModelFactory {
        public string Type => DefaultAssetDescriptions.Image.Type;

        public AssetViewModel CreateViewModel(IAsset asset, IProjectContext projectContext) {
            return new ImageAssetViewModel(asset, projectContext);
        }
    }
}
