/*
 * Exported through MEF as a dockable part factory with a new instance per import. The constructor
 * keeps the datapool controller, the drag-and-drop controller and the dispatcher it is given.
 * CreatePartImpl then passes them, with the workbench's project context, to each datapool panel
 * view model it builds.
 */
using System.ComponentModel.Composition;

using Jaldanex.Guide.Studio.Tools;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Datapool.ViewModels
{
    /// <summary>
    /// Creates the datapool panel for the Studio's workbench.
    /// </summary>
    [Export(typeof(IDockablePartFactory))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class DatapoolComponentFactory : DockablePartFactoryBase
    {
        private readonly IDatapoolComponentController _componentController;
        private readonly IDragDropController _dragDropController;
        private readonly IDispatcher _dispatcher;

        [ImportingConstructor]
        public DatapoolComponentFactory(IDatapoolComponentController componentController, IDragDropController dragDropController, IDispatcher dispatcher)
            : base("studio_datapool_component")
        {
            _componentController = componentController;
            _dragDropController = dragDropController;
            _dispatcher = dispatcher;
        }

        public override string Title => UiLibrary.Resources.Category_Datapool;

        protected override DockablePartViewModelBase CreatePartImpl(IWorkbenchViewModel workbench, WorkbenchPartId contentId)
        {
            // Each call builds a new view model. The three stored services are shared by every
            // panel this factory instance creates, while the content id and project context change
            // with each call.
            return new DatapoolComponentViewModel(contentId, workbench.ProjectContext, _componentController, _dragDropController, _dispatcher);
        }
    }
}
