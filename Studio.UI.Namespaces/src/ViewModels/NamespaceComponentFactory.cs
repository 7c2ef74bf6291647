/*
 * Registers the namespace component as a dockable workbench part under the id
 * studio_namespace_component and creates its view model on request. Each created view model
 * receives this factory's controller and dispatcher, so every view made by one factory shares one
 * controller instance.
 */
using System.ComponentModel.Composition;

using Jaldanex.Guide.Studio.Model.Elements.States;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.ViewModels;

using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Namespaces.ViewModels
{
    /// <summary>
    /// NonShared means every import of this factory gets its own instance, and with it its own
    /// controller.
    /// </summary>
    [Export(typeof (IDockablePartFactory))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class NamespaceComponentFactory : DockablePartFactoryBase
    {
        private readonly INamespaceComponentController _componentController;
        private readonly IDispatcher _dispatcher;

        #region Constructors

        [ImportingConstructor]
        public NamespaceComponentFactory(INamespaceComponentController componentController, IDispatcher dispatcher)
            : base("studio_namespace_component")
        {
            _componentController = componentController;
            _dispatcher = dispatcher;
        }

        #endregion

        #region Properties

        public override string Title
        {
            get { return Resources.Namespace_Component_Title; }
        }

        #endregion

        #region DockablePartFactoryBase Overridden Properties

        protected override DockablePartViewModelBase CreatePartImpl(IWorkbenchViewModel workbench, WorkbenchPartId contentId)
        {
            // The part id from the workbench is passed through to the view model unchanged.
            return new NamespaceComponentViewModel(contentId, workbench, _dispatcher, _componentController);
        }

        #endregion
    }
}
