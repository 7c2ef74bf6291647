/*
 * Exported through MEF as a dockable part factory, with a new instance for every import. Its
 * constructor stores the event controller, drag-and-drop controller and dispatcher. CreatePartImpl
 * combines them with the workbench's project context to create each events panel view model.
 */
using System.ComponentModel.Composition;

using Jaldanex.Guide.Studio.Tools;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    /// <summary>
    /// Creates the events panel for the Studio's workbench.
    /// </summary>
    [Export(typeof(IDockablePartFactory))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class EventComponentFactory : DockablePartFactoryBase
    {
        private readonly IEventComponentController _componentController;
        private readonly IDragDropController _dragDropController;
        private readonly IDispatcher _dispatcher;

        [ImportingConstructor]
        public EventComponentFactory(IEventComponentController componentController, IDragDropController dragDropController, IDispatcher dispatcher)
            : base("studio_events_component")
        {
            _componentController = componentController;
            _dragDropController = dragDropController;
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// This is read from the shared UI library resources on every access, not stored in the
        /// factory.
        /// </summary>
        public override string Title => UiLibrary.Resources.Category_Events;

        protected override DockablePartViewModelBase CreatePartImpl(IWorkbenchViewModel workbench, WorkbenchPartId contentId)
        {
            // A fresh view model is returned per call, reusing this factory's stored services.
            return new EventComponentViewModel(contentId, workbench.ProjectContext, _componentController, _dragDropController, _dispatcher);
        }
    }
}
