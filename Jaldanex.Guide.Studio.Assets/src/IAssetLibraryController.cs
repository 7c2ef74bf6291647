/*
 * Contract for turning an asset into its view model within a project context.
 */
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Assets.ViewModels
{
    public interface IAssetLibraryController
    {
        AssetViewModel CreateAssetViewModel(IAsset asset, IProjectContext projectContext);
    }
}
