/*
 * Adds a Generate Images entry to the context menu of PSD assets; invoking it forwards the asset
 * and its project context to the import controller.
 */
using Jaldanex.Guide.Studio.Assets;
using Jaldanex.Guide.Studio.Assets.Models;
using Jaldanex.Guide.Studio.Assets.ViewModels;
using Jaldanex.Guide.Studio.Core;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    [Export(typeof(IMenuItemProvider))]
    internal class PsdContextMenuProvider : IMenuItemProvider
    {
        /// <summary>
        /// Lazy, so the controller is resolved only when the menu command first runs, not when the
        /// menus are built.
        /// </summary>
        private readonly Lazy<IPsdImportController> _importController;

        public string MenuId => AssetMenus.ContextMenuForAsset(PhotoshopAssetDescription.Psd.Type);

        [ImportingConstructor]
        public PsdContextMenuProvider(Lazy<IPsdImportController> importController)
        {
            _importController = importController;
        }


        public IEnumerable<IMenuItemViewModel> CreateMenuItems(object context)
        {
            // Because the method is an iterator, this check and the cast run only when the caller
            // starts enumerating the result, not at the call itself.
            Precondition.Requires<ArgumentException>(context is AssetViewModel);

            var viewModel = (AssetViewModel) context;
            yield return new MenuItemViewModel
            {
                Header = Resources.MenuItem_Generate_PSD,
                Command = new DelegateCommand(() => { GenerateImages(viewModel); })
            };
        }

        private void GenerateImages(AssetViewModel viewModel)
        {
            _importController.Value.GenerateImages(viewModel.ProjectContext, viewModel.Asset);
        }
    }
}
