/*
 * Makes the view model of an asset with the factory exported for its type (a plain AssetViewModel for a
 * type no factory serves) and gives it the context menu registered for its type.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.Assets.ViewModels
{
    [Export(typeof(IAssetLibraryController))]
    internal class AssetLibraryController : IAssetLibraryController
    {
        private readonly IEnumerable<IAssetViewModelFactory> _factories;
        private readonly IMenuFactory _menuFactory;

        [ImportingConstructor]
        public AssetLibraryController([ImportMany] IEnumerable<IAssetViewModelFactory> factories, IMenuFactory menuFactory)
        {
            _factories = factories;
            _menuFactory = menuFactory;
        }

        public AssetViewModel CreateAssetViewModel(IAsset asset, IProjectContext projectContext)
        {
            IAssetViewModelFactory factory = _factories.FirstOrDefault(f => Equals(f.Type, asset.Type));
            AssetViewModel viewModel = factory?.CreateViewModel(asset, projectContext) ?? new AssetViewModel(asset, projectContext);
            viewModel.ContextActions = _menuFactory.CreateMenu(AssetMenus.ContextMenuForAsset(asset.Type), viewModel).ToList();
            return viewModel;
        }
    }
}
