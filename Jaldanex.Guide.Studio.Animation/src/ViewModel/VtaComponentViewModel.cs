/*
 * The view transition animation panel: the entry, exit, change, popup-on and popup-off animations of the
 * view or template the Studio navigates the panel to (a model part within it will do). The panel
 * publishes the selected animation as its selection.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.AnimationEditor;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Service;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.TargetTypes;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench.Regions;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Registers itself as the panel's INavigationService and its single SelectionProducer as its
    /// ISelectionProducer; NavigateTo swaps Content, and every Content it creates publishes through
    /// that same producer, so the selection source stays the same across navigations.
    /// </summary>
    internal class VtaComponentViewModel : DockablePartViewModelBase, INavigationService
    {
        /// <summary>
        /// Same string as VtaComponentFactory.ID; it tags every selection the panel publishes.
        /// </summary>
        public const string SELECTION_SOURCE = "studio_vta_component";

        private readonly IProjectContext _projectContext;
        private readonly IVtaListViewModelFactory _vtaListViewModelFactory;
        private readonly INavigationController _navigationController;
        private readonly IModelElementService _modelElementService;
        private readonly ICopyPasteService _copyPasteService;
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Made once per panel and passed into each VtaPropertyViewModel that NavigateTo creates.
        /// </summary>
        private readonly SelectionProducer _selectionProducer = new SelectionProducer(SELECTION_SOURCE);
        private VtaPropertyViewModel _content;

        public VtaComponentViewModel(WorkbenchPartId contentId, IProjectContext projectContext, IVtaListViewModelFactory vtaListViewModelFactory,
            INavigationController navigationController, IModelElementService modelElementService, ICopyPasteService copyPasteService,
            IDispatcher dispatcher)
            : base(contentId)
        {
            _projectContext = projectContext;
            _vtaListViewModelFactory = vtaListViewModelFactory;
            _navigationController = navigationController;
            _modelElementService = modelElementService;
            _copyPasteService = copyPasteService;
            _dispatcher = dispatcher;
            Title = Resources.VtaComponent_Title;
            RegisterService<INavigationService>(this);
            RegisterService<ISelectionProducer>(_selectionProducer);
        }

        /// <summary>The animations of the shown view or template; null when none is shown.</summary>
        public VtaPropertyViewModel Content
        {
            get => _content;
            private set
            {
                // The old value is kept before SetProperty overwrites the field, and it is
                // disposed only when the value really changes, so assigning the shown instance
                // again does not dispose it.
                VtaPropertyViewModel old = _content;
                if (SetProperty(ref _content, value))
                {
                    old?.Dispose();
                }
            }
        }

        public string FallbackMessage => Resources.VtaComponent_FallbackMessage;

        public void NavigateTo(IModelPart part, bool openInNew = false)
        {
            WidgetOrTemplate source = GetSource(part);
            // Parts that lie in no view or template are ignored, and the current content stays
            // shown.
            if (source == null)
            {
                return;
            }

            // An animation of the source already shown only moves the selection and keeps the
            // existing view model; any other part, even another part of the same source, rebuilds
            // Content below.
            if (part is IViewTransitionAnimation vta && Equals(Content?.Source, source))
            {
                Content.SelectAnimation(vta);
                return;
            }

            // The assignment disposes the previous content through the setter; Parent links the
            // new content to this panel.
            Content = new VtaPropertyViewModel(_projectContext, source, _selectionProducer, _vtaListViewModelFactory, _navigationController,
                _modelElementService, _copyPasteService, _dispatcher) { Parent = this };
            // The selection is set after Content is assigned, so it reaches the new view model;
            // for a part that is not an animation nothing is selected.
            if (part is IViewTransitionAnimation animation)
            {
                Content.SelectAnimation(animation);
            }
        }

        /// <summary>The view or template the part is in, or whose animations it is; null for other parts.</summary>
        private static WidgetOrTemplate GetSource(IModelPart part)
        {
            // A part inside an animation configuration is replaced by the element the
            // configuration's Source points to, so the lookups below start from that element
            // rather than from the configuration itself.
            if (part.GetNearest<IViewTransitionAnimationConfiguration>() is { } configuration)
            {
                part = configuration.Source.Value;
            }

            // The template test runs before the walk for a view, so a part for which GetNearest
            // finds a template yields the template even when a view widget lies nearer.
            if (part.GetNearest<IWidgetTemplate>() is { } template)
            {
                return WidgetOrTemplate.FromTemplate(template);
            }

            // Walks up through Parent and returns the first widget for which IsView is true; a
            // part that is not an IModelElement skips the loop and yields null.
            for (var element = part as IModelElement; element != null; element = element.Parent)
            {
                if (element is IWidget widget && widget.IsView())
                {
                    return WidgetOrTemplate.FromWidget(widget);
                }
            }

            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clearing Content disposes the shown VtaPropertyViewModel through the setter.
                Content = null;
            }

            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Exported to MEF as a dockable part factory; each CreatePartImpl call makes a new panel.
    /// </summary>
    [Export(typeof(IDockablePartFactory))]
    internal class VtaComponentFactory : DockablePartFactoryBase
    {
        public const string ID = "studio_vta_component";

        private readonly IVtaListViewModelFactory _vtaListViewModelFactory;
        /// <summary>
        /// Held lazily: its Value is first read when a panel is created, not when the factory is
        /// composed.
        /// </summary>
        private readonly System.Lazy<INavigationController> _navigationController;
        private readonly IModelElementService _modelElementService;
        private readonly ICopyPasteService _copyPasteService;
        private readonly IDispatcher _dispatcher;

        [ImportingConstructor]
        public VtaComponentFactory(IVtaListViewModelFactory vtaListViewModelFactory, System.Lazy<INavigationController> navigationController,
            IModelElementService modelElementService, ICopyPasteService copyPasteService, IDispatcher dispatcher)
            : base(ID)
        {
            _vtaListViewModelFactory = vtaListViewModelFactory;
            _navigationController = navigationController;
            _modelElementService = modelElementService;
            _copyPasteService = copyPasteService;
            _dispatcher = dispatcher;
        }

        public override string Title => Resources.VtaComponent_MenuEntry;

        protected override DockablePartViewModelBase CreatePartImpl(IWorkbenchViewModel workbench, WorkbenchPartId contentId)
        {
            // Each panel gets the project context of the workbench that asks for it; the other
            // services are shared by every panel of this factory.
            return new VtaComponentViewModel(contentId, workbench.ProjectContext, _vtaListViewModelFactory, _navigationController.Value,
                _modelElementService, _copyPasteService, _dispatcher);
        }
    }
}
