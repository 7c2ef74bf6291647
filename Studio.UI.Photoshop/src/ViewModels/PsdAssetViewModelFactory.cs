/*
 * Reports the PSD asset type and builds a new PsdAssetViewModel for each asset in the given
 * project context.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Assets.ViewModels;
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    [Export(typeof(IAssetViewModelFactory))]
    internal class PsdAssetViewModelFactory : IAssetViewModelFactory
    {
        public string Type
        {
            get { return PhotoshopAssetDescription.Psd.Type; }
        }

        public AssetViewModel CreateViewModel(IAsset asset, IProjectContext projectContext)
        {
            return new PsdAssetViewModel(asset, projectContext);
        }
    }
}
