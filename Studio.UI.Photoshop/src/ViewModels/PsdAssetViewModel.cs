/*
 * Subclasses AssetViewModel without adding members, so all asset presentation comes from the base
 * class.
 */
using Jaldanex.Guide.Studio.Assets.ViewModels;
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    public class PsdAssetViewModel : AssetViewModel
    {
        /// <summary>
        /// Hands both arguments unchanged to the base constructor.
        /// </summary>
        public PsdAssetViewModel(IAsset asset, IProjectContext projectContext)
            : base(asset, projectContext)
        {
        }
    }
}
