/*
 * Supplies the asset library with view models for mesh assets: because Type matches the mesh asset
 * description type, each such asset gets a MeshAssetViewModel bound to the given project context.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Assets.ViewModels
{
    [Export(typeof(IAssetViewModelFactory))]
    public class MeshAssetViewModelFactory : IAssetViewModelFactory
    {
        public string Type
        {
            get { return DefaultAssetDescriptions.Mesh.Type; }
        }

        public AssetViewModel CreateViewModel(IAsset asset, IProjectContext projectContext)
        {
            return new MeshAssetViewModel(asset, projectContext);
        }
    }
}
