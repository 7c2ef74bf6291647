/*
 * Gives mesh assets a distinct view model type, with all state and behaviour kept in
 * AssetViewModel.
 */
namespace Jaldanex.Guide.Studio.Assets.ViewModels
{
    using Jaldanex.Guide.Studio.Model.Asset;
    using Jaldanex.Guide.Studio.Model.Elements;

    public class MeshAssetViewModel : AssetViewModel
    {
        /// <summary>
        /// Passes both arguments straight to the base constructor without checking them here.
        /// </summary>
        public MeshAssetViewModel(IAsset asset, IProjectContext projectContext)
            : base(asset, projectContext)
        {
        }
    }
}
