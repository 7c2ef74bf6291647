/*
 * Gives image assets a separate view-model type that adds nothing beyond AssetViewModel.
 */
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Assets.ViewModels
{
    public class ImageAssetViewModel : AssetViewModel
    {
        /// <summary>
        /// Passes asset and projectContext straight to the base constructor, adding no checks of
        /// its own.
        /// </summary>
        public ImageAssetViewModel(IAsset asset, IProjectContext projectContext) : base(asset, projectContext)
        {
        }
    }
}
