/*
 * Creates the asset library panel of a project over the project's asset library.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Assets.ViewModels;
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Tools;
using Jaldanex.Guide.Studio.Utilities;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Assets
{
    /// <summary>
    /// Exported to MEF as the IAssetComponentFactory; the constructor's services are shared by
    /// every panel it creates.
    /// </summary>
    [Export(typeof(IAssetComponentFactory))]
    internal class AssetComponentFactory : IAssetComponentFactory
    {
        /// <summary>
        /// Passed to WorkbenchPartId.CreateNew on every call, so each panel gets a newly made part
        /// id rather than one fixed id.
        /// </summary>
        public const string ID = "assets";

        private readonly IAssetLibraryProvider _assetLibraryProvider;
        private readonly IDispatcher _dispatcher;
        private readonly IProcessWrapper _processWrapper;
        private readonly IDragDropController _dragDropController;
        private readonly IAssetLibraryController _assetLibraryController;

        [ImportingConstructor]
        public AssetComponentFactory(IAssetLibraryProvider assetLibraryProvider, IDispatcher dispatcher, IProcessWrapper processWrapper,
            IDragDropController dragDropController, IAssetLibraryController assetLibraryController)
        {
            _assetLibraryProvider = assetLibraryProvider;
            _dispatcher = dispatcher;
            _processWrapper = processWrapper;
            _dragDropController = dragDropController;
            _assetLibraryController = assetLibraryController;
        }

        /// <summary>
        /// The asset library is looked up from the provider for the given project context on each
        /// call, so panels for different projects show different libraries; the descriptions are
        /// handed on to the panel unchanged.
        /// </summary>
        public IAssetComponentViewModel CreateAssetComponent(IProjectContext projectContext, IEnumerable<IAssetDescription> description)
        {
            return new AssetComponentViewModel(WorkbenchPartId.CreateNew(ID), projectContext, _assetLibraryProvider.GetAssetLibrary(projectContext),
                _dispatcher, _processWrapper, _dragDropController, _assetLibraryController, description);
        }
    }
}
