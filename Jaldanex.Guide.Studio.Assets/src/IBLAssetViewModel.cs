/*
 * Gives image-based lighting assets their own view-model type while reusing AssetViewModel
 * unchanged.
 */
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Assets.ViewModels
{
    public class IBLAssetViewModel : AssetViewModel
    {
        /// <summary>
        /// Forwards both arguments to the base constructor without changing or checking them.
        /// </summary>
        public IBLAssetViewModel(IAsset asset, IProjectContext projectContext) : base(asset, projectContext)
        {
        }
    }
}
