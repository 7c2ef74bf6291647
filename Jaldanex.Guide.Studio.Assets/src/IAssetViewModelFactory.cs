/*
 * Contract for per-type view model factories, where Type names the asset description type each
 * factory serves.
 */
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Assets.ViewModels
{
    public interface IAssetViewModelFactory
    {
        string Type { get; }

        AssetViewModel CreateViewModel(IAsset asset, IProjectContext projectContext);
    }
}
