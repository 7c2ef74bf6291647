/*
 * Two MEF-exported factories, one for the project tree panel and one for the outline panel. Each
 * gets the tree controller, menu factory and dispatcher through its importing constructor and
 * keeps them in fields. CreatePartImpl passes those fields unchanged to the view model it builds,
 * along with the workbench and content id it is called with. The strings given to the base
 * constructor are the factories' ids. The titles are read from the resource texts each time they
 * are asked for.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    /// <summary>
    /// Creates the project tree panel.
    /// </summary>
    [Export(typeof(IDockablePartFactory))]
    internal class ProjectNavigationFactory : DockablePartFactoryBase
    {
        private readonly INavigationTreeController _treeController;
        private readonly IMenuFactory _menuFactory;
        private readonly IDispatcher _dispatcher;

        /// <summary>
        /// MEF calls this constructor and supplies all three arguments from its exports.
        /// </summary>
        [ImportingConstructor]
        public ProjectNavigationFactory(INavigationTreeController treeController, IMenuFactory menuFactory, IDispatcher dispatcher)
            : base("studio_navigation_project")
        {
            _treeController = treeController;
            _menuFactory = menuFactory;
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// Looked up on each access, so the title follows the Resources.Culture in effect at that
        /// moment.
        /// </summary>
        public override string Title => Resources.NavigationArea_All;

        protected override DockablePartViewModelBase CreatePartImpl(IWorkbenchViewModel workbench, WorkbenchPartId contentId)
        {
            // Builds a new view model on each call. All panels made by this factory share the same
            // three service instances.
            return new ProjectNavigationViewModel(contentId, workbench, _treeController, _menuFactory, _dispatcher);
        }
    }

    /// <summary>
    /// Creates the outline panel, which shows the tree of the active editor's content.
    /// </summary>
    [Export(typeof(IDockablePartFactory))]
    internal class OutlineNavigationFactory : DockablePartFactoryBase
    {
        private readonly INavigationTreeController _treeController;
        private readonly IMenuFactory _menuFactory;
        private readonly IDispatcher _dispatcher;

        [ImportingConstructor]
        public OutlineNavigationFactory(INavigationTreeController treeController, IMenuFactory menuFactory, IDispatcher dispatcher)
            : base("studio_navigation_outline")
        {
            _treeController = treeController;
            _menuFactory = menuFactory;
            _dispatcher = dispatcher;
        }

        public override string Title => Resources.NavigationArea_Outline;

        protected override DockablePartViewModelBase CreatePartImpl(IWorkbenchViewModel workbench, WorkbenchPartId contentId)
        {
            // Passes the same services as the project factory, but builds an outline view model.
            // The two factories differ only in id, title and the view model they create.
            return new OutlineNavigationViewModel(contentId, workbench, _treeController, _menuFactory, _dispatcher);
        }
    }
}
