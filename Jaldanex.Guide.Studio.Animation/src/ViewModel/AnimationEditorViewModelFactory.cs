/*
 * Builds the animation editor's view model tree for one animation container widget. The runtime
 * type of the container's parent chooses how it is built: one AnimationContainerViewModel is
 * created and filled with context view models (source, destination, animation and a miscellaneous
 * group). Each context gets a predicate that decides which curves it lists, so a curve's target
 * decides whether it appears under a widget tree or in the miscellaneous group for datapool and
 * broken links. The factory passes itself into the contexts, which call back into its public
 * methods to create the animated property, datapool, broken-link and curve view models. Every view
 * model it creates shares the collaborators injected once through MEF.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Utilities;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Service;
using Jaldanex.Guide.Studio.AnimationEditor;
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Editor.Property.Links;
using Jaldanex.Guide.Studio.Animation.Controller;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Ui;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Exported through MEF under the interface, so consumers import
    /// IAnimationEditorViewModelFactory rather than this internal type.
    /// </summary>
    [Export(typeof(IAnimationEditorViewModelFactory))]
    internal class AnimationEditorViewModelFactory : IAnimationEditorViewModelFactory
    {
        private readonly IAnimationPropertyLinkController _animationPropertyLinkController;
        private readonly IWidgetPropertyLinkController _widgetPropertyLinkController;
        private readonly IWindowManager _windowManager;
        private readonly IWidgetService _widgetService;
        private readonly IModelElementService _modelElementService;
        private readonly ICopyPasteService _copyPasteService;
        private readonly IRenameController _renameController;
        private readonly IMenuFactory _menuFactory;
        private readonly IDatapoolLinkController _datapoolLinkController;
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// All imported ICurvePreviewFactory instances; CreatePreview checks them in enumeration
        /// order and uses the first one that accepts a curve.
        /// </summary>
        private readonly IEnumerable<ICurvePreviewFactory> _previewFactories;

        [ImportingConstructor]
        public AnimationEditorViewModelFactory(
            IAnimationPropertyLinkController animationPropertyLinkController,
            IWidgetPropertyLinkController widgetPropertyLinkController,
            IWindowManager windowManager,
            IWidgetService widgetService,
            IModelElementService modelElementService,
            ICopyPasteService copyPasteService,
            IRenameController renameController,
            IMenuFactory menuFactory,
            IDatapoolLinkController datapoolLinkController,
            IDispatcher dispatcher,
            [ImportMany] IEnumerable<ICurvePreviewFactory> previewFactories)
        {
            _animationPropertyLinkController = animationPropertyLinkController;
            _widgetPropertyLinkController = widgetPropertyLinkController;
            _windowManager = windowManager;
            _widgetService = widgetService;
            _modelElementService = modelElementService;
            _copyPasteService = copyPasteService;
            _renameController = renameController;
            _menuFactory = menuFactory;
            _datapoolLinkController = datapoolLinkController;
            _dispatcher = dispatcher;
            _previewFactories = previewFactories;
        }

        /// <summary>
        /// Public because the contexts built here receive this factory. The new context's Parent is
        /// the container, so the container must also implement IViewModel, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public AnimationContextViewModelBase CreateAnimationContextViewModel(IProjectContext projectContext,
            IWidget animationContainer, IWidget rootWidget, string header, Func<IWidget, bool> includeCurve, IAnimationContainerViewModelInternal container)
        {
            return new AnimationContextViewModel(projectContext, animationContainer, rootWidget, header, includeCurve, container, _widgetService, _windowManager, _animationPropertyLinkController, this, _dispatcher)
            {
                Parent = (IViewModel)container
            };
        }

        /// <summary>
        /// Builds the group for curves that belong to no widget tree. It uses the datapool link
        /// controller passed in, and its root widget comes from the caller;
        /// CreateMiscellaneousContext passes null.
        /// </summary>
        private MiscellaneousAnimationContextViewModel CreateMiscellaneousAnimationContextViewModel(
            IProjectContext projectContext,
            IWidget animationContainer,
            IWidget rootWidget, Func<IWidget, bool> includeCurve,
            IAnimationContainerViewModelInternal container,
            IDatapoolLinkController datapoolLinkController)
        {
            return new MiscellaneousAnimationContextViewModel(
                projectContext, animationContainer, rootWidget,includeCurve,container,
                _widgetService, _windowManager, this,
                datapoolLinkController, _dispatcher)
            {
                Parent = (IViewModel)container,
            };
        }

        public IAnimationContainerViewModel CreateAnimationContainerViewModel(
            IProjectContext projectContext,
            IWidget animationContainer,
            Action<ModelSelection> publishSelectionAction,
            IViewModel parent)
        {
            // The animation container must also be an IModelPart, because its Parent selects which
            // set of contexts is built below.
            IModelPart parentOfContainer = ((IModelPart)animationContainer).Parent;
            // The cast to dynamic moves overload resolution to run time. The overload chosen is
            // the one whose last parameter best matches the parent's actual type: exit, entry,
            // popup-on, popup-off or change animation, or the IModelPart overload for any other
            // parent. For example, a parent that is an IChangeAnimation yields source,
            // destination, animation and miscellaneous contexts.
            return CreateAnimationContainerViewModelDynamic(projectContext, animationContainer, publishSelectionAction, parent, (dynamic)parentOfContainer);
        }

        /// <summary>
        /// Exit animation: a source tree from the nearest view transition configuration, then the
        /// container's own animation context and the miscellaneous group, passed to the container
        /// in that order.
        /// </summary>
        private AnimationContainerViewModel CreateAnimationContainerViewModelDynamic(
            IProjectContext projectContext,
            IWidget animationContainer,
            Action<ModelSelection> publishSelectionAction,
            IViewModel parent,
            IExitAnimation exitAnimation)
        {
            var vta = exitAnimation.GetNearest<IViewTransitionAnimationConfiguration>();
            var container = CreateContainerViewModel(projectContext, animationContainer, publishSelectionAction, parent);
            var source = CreateSourceContext(projectContext, animationContainer, vta.Source.Value, container, Resources.AnimationEditor_ContextMenu_Source);
            var animation = CreateAnimationContext(projectContext, animationContainer, container);
            var misc = CreateMiscellaneousContext(projectContext, animationContainer, container);
            InitContexts(container, source, animation, misc);
            return container;
        }

        /// <summary>
        /// Entry animation: the tree read from the configuration's Source is shown under the
        /// destination category header, followed by the animation and miscellaneous contexts.
        /// </summary>
        private AnimationContainerViewModel CreateAnimationContainerViewModelDynamic(
            IProjectContext projectContext,
            IWidget animationContainer,
            Action<ModelSelection> publishSelectionAction,
            IViewModel parent,
            IEntryAnimation entryAnimation)
        {
            var vta = entryAnimation.GetNearest<IViewTransitionAnimationConfiguration>();
            var container = CreateContainerViewModel(projectContext, animationContainer, publishSelectionAction, parent);
            var destination = CreateSourceContext(projectContext, animationContainer, vta.Source.Value, container, header: Resources.AnimationEditor_Destination_Category);
            var animation = CreateAnimationContext(projectContext, animationContainer, container);
            var misc = CreateMiscellaneousContext(projectContext, animationContainer, container);
            InitContexts(container, destination, animation, misc);
            return container;
        }

        /// <summary>
        /// Popup-on animation is built the same way as entry: the configuration's Source tree is
        /// shown under the destination category header.
        /// </summary>
        private AnimationContainerViewModel CreateAnimationContainerViewModelDynamic(
            IProjectContext projectContext,
            IWidget animationContainer,
            Action<ModelSelection> publishSelectionAction,
            IViewModel parent,
            IPopupOnAnimation popupOnAnimation)
        {
            var vta = popupOnAnimation.GetNearest<IViewTransitionAnimationConfiguration>();
            var container = CreateContainerViewModel(projectContext, animationContainer, publishSelectionAction, parent);
            var destination = CreateSourceContext(projectContext, animationContainer, vta.Source.Value, container, header: Resources.AnimationEditor_Destination_Category);
            var animation = CreateAnimationContext(projectContext, animationContainer, container);
            var misc = CreateMiscellaneousContext(projectContext, animationContainer, container);
            InitContexts(container, destination, animation, misc);
            return container;
        }

        /// <summary>
        /// Popup-off animation: the configuration's Source tree is shown under the source category
        /// header. This is a different resource string from the one the exit overload uses.
        /// </summary>
        private AnimationContainerViewModel CreateAnimationContainerViewModelDynamic(IProjectContext projectContext, IWidget animationContainer, Action<ModelSelection> publishSelectionAction, IViewModel parent, IPopupOffAnimation popupOffAnimation)
        {
            var vta = popupOffAnimation.GetNearest<IViewTransitionAnimationConfiguration>();
            var container = CreateContainerViewModel(projectContext, animationContainer, publishSelectionAction, parent);
            var source = CreateSourceContext(projectContext, animationContainer, vta.Source.Value, container, header: Resources.AnimationEditor_Source_Category);
            var animation = CreateAnimationContext(projectContext, animationContainer, container);
            var misc = CreateMiscellaneousContext(projectContext, animationContainer, container);
            InitContexts(container, source, animation, misc);
            return container;
        }

        /// <summary>
        /// Change animation is the only layout with both a source and a destination. The
        /// destination comes from the animation's own Target and may be null, in which case
        /// InitContexts drops it.
        /// </summary>
        private AnimationContainerViewModel CreateAnimationContainerViewModelDynamic(
            IProjectContext projectContext,
            IWidget animationContainer,
            Action<ModelSelection> publishSelectionAction,
            IViewModel parent,
            IChangeAnimation changeAnimation)
        {
            var vta = changeAnimation.GetNearest<IViewTransitionAnimationConfiguration>();
            var container = CreateContainerViewModel(projectContext, animationContainer, publishSelectionAction, parent);
            var source = CreateSourceContext(projectContext, animationContainer, vta.Source.Value, container, header: Resources.AnimationEditor_Source_Category);
            var destination = CreateDestinationContext(projectContext, animationContainer, changeAnimation.Target.Value, container);
            var animation = CreateAnimationContext(projectContext, animationContainer, container);
            var misc = CreateMiscellaneousContext(projectContext, animationContainer, container);
            InitContexts(container, source, destination, animation, misc);
            return container;
        }

        private void InitContexts(IAnimationContainerViewModelInternal container, params AnimationContextViewModelBase[] contexts)
        {
            // Removes null contexts, such as the one CreateDestinationContext returns for an
            // invalid destination, so the container receives only real contexts. The remaining
            // contexts keep their order.
            container.InitContexts(contexts.Where(IsNotNull).ToArray());
        }

        private bool IsNotNull(AnimationContextViewModelBase ctx)
        {
            return ctx != null;
        }

        private AnimationContainerViewModel CreateContainerViewModel(IProjectContext projectContext, IWidget animationContainer,
            Action<ModelSelection> publishSelectionAction, IViewModel parent)
        {
            return
                new AnimationContainerViewModel(projectContext, animationContainer, _dispatcher, _windowManager,
                    _modelElementService, _copyPasteService, publishSelectionAction)
                {
                    Parent = parent
                };
        }

        /// <summary>
        /// The curve filter is bound to sourceTree, so this context lists only property-link curves
        /// whose target hierarchy contains that tree. The header may be null, as in the IModelPart
        /// path.
        /// </summary>
        private AnimationContextViewModelBase CreateSourceContext(IProjectContext projectContext, IWidget animationContainer, IWidget sourceTree,
            IAnimationContainerViewModelInternal container, string header = null)
        {
            return CreateAnimationContextViewModel(projectContext, animationContainer, sourceTree, header, CanBeAddedToContext(sourceTree), container);
        }

        private AnimationContextViewModelBase CreateDestinationContext(IProjectContext projectContext, IWidget animationContainer, IWidget destinationTree, IAnimationContainerViewModelInternal container)
        {
            // If the target has no valid template or widget, no destination context is built, and
            // null is returned for InitContexts to discard.
            if (!destinationTree.GetVtaTemplateOrWidget().IsValid())
            {
                return null;
            }

            return CreateAnimationContextViewModel(projectContext, animationContainer, destinationTree, Resources.AnimationEditor_Destination_Category, CanBeAddedToContext(destinationTree), container);
        }

        /// <summary>
        /// The container itself is the tree here, so this context lists curves whose linked target
        /// has the container in its hierarchy.
        /// </summary>
        private AnimationContextViewModelBase CreateAnimationContext(IProjectContext projectContext, IWidget animationContainer, IAnimationContainerViewModelInternal container)
        {
            return CreateAnimationContextViewModel(projectContext, animationContainer, animationContainer, Resources.AnimationEditor_ContextMenu_Animation,
                CanBeAddedToContext(animationContainer), container);
        }

        /// <summary>
        /// The miscellaneous context has no root widget and uses the datapool/broken filter instead
        /// of a tree filter.
        /// </summary>
        private AnimationContextViewModelBase CreateMiscellaneousContext(IProjectContext projectContext, IWidget animationContainer, IAnimationContainerViewModelInternal container)
        {
            return CreateMiscellaneousAnimationContextViewModel(projectContext, animationContainer, null, CanBeAddedToMiscContext, container, _datapoolLinkController);
        }

        /// <summary>
        /// A curve goes to the miscellaneous group when it targets a valid datapool link or falls
        /// under the broken category. A datapool link whose target is invalid fails the first check
        /// but is caught by the second, because IsBrokenCategory falls through to the validity
        /// test.
        /// </summary>
        private static bool CanBeAddedToMiscContext(IWidget curve)
        {
            var curveTarget = curve.GetCurveTarget();
            if (IsDatapoolCategory(curveTarget))
            {
                return true;
            }

            return IsBrokenCategory(curve);
        }

        /// <summary>
        /// A curve counts as broken in two cases: its property link points at a target whose
        /// hierarchy has no part among the nearest view transition animation's valid link contexts,
        /// or its target fails IsAnimationTargetValid. When there is no enclosing animation or the
        /// link target is null, only the validity test decides.
        /// </summary>
        public static bool IsBrokenCategory(IWidget curve)
        {
            var curveTarget = curve.GetCurveTarget();
            if (curveTarget is PropertyLinkModelValue propertyLink)
            {
                var vta = curve.GetNearest<IViewTransitionAnimation>();
                if (vta != null 
                    && propertyLink.Target != null)
                {
                    var contexts = vta.GetValidLinkContexts();
                    var targetTree = ((IModelPart) propertyLink.Target).ToHierarchy();
                    // A single hierarchy part found in the valid contexts is enough to keep the
                    // link out of the broken category.
                    if (!targetTree.Any(mp => contexts.Contains(mp)))
                    {
                        return true;
                    }
                }
            }
            // Targets that are not property links, and links that passed the context check above,
            // are judged only by whether they are still valid animation targets.
            return !curveTarget.IsAnimationTargetValid();
        }

        /// <summary>
        /// Only datapool links count, and only while their target is still valid; any other value
        /// type yields false.
        /// </summary>
        public static bool IsDatapoolCategory(ModelValue curveTarget)
        {
            if (curveTarget is DatapoolLinkModelValue datapoolLink)
            {
                return datapoolLink.IsAnimationTargetValid();
            }

            return false;
        }

        /// <summary>
        /// Returns a closure over widgetTree, so each context filters with its own tree. A curve
        /// passes only if its target is a valid animation target and is a property link whose
        /// target hierarchy includes widgetTree. Datapool links and other values always fail here
        /// and are left to the miscellaneous filter.
        /// </summary>
        private static Func<IWidget, bool> CanBeAddedToContext(IWidget widgetTree)
        {
            return (curve) => {
                var curveTarget = curve.GetCurveTarget();
                if (!curveTarget.IsAnimationTargetValid())
                {
                    return false;
                }
                if (curveTarget is PropertyLinkModelValue pl)
                {
                    var pTree = ((IModelPart) pl.Target).ToHierarchy();
                    return pTree.Contains((IModelPart) widgetTree);
                }
                return false;
            };
        }

        /// <summary>
        /// Fallback for any other parent: one source context rooted at the container's root widget
        /// with no header, plus the miscellaneous group. No separate animation context is added in
        /// this path.
        /// </summary>
        private AnimationContainerViewModel CreateAnimationContainerViewModelDynamic(
            IProjectContext projectContext,
            IWidget animationContainer,
            Action<ModelSelection> publishSelectionAction,
            IViewModel parent,
            IModelPart parentOfContainer)
        {
            // The container must be an IPropertyContainer for the root widget lookup; the cast
            // throws otherwise.
            var rootWidget = ((IPropertyContainer) animationContainer).GetRootWidget();
            var container = CreateContainerViewModel(projectContext, animationContainer, publishSelectionAction, parent);
            var source = CreateSourceContext(projectContext, animationContainer, rootWidget, container, null);
            var misc = CreateMiscellaneousContext(projectContext, animationContainer, container);
            InitContexts(container, source, misc);
            return container;
        }

        /// <summary>
        /// Called back by contexts to group the curves that animate one linked property. The row's
        /// Parent comes from the argument, not from the container.
        /// </summary>
        public AnimatedPropertyViewModel CreateAnimatedPropertyViewModel(IProjectContext projectContext, IWidget animationContainer,
            IEnumerable<AnimationCurveViewModel> curves, ModelValue target, IAnimationContainerViewModelInternal container, IViewModel parent)
        {
            return new AnimatedPropertyViewModel(projectContext, animationContainer, curves, target, _widgetPropertyLinkController, _windowManager, _widgetService, container)
            {
                Parent = parent
            };
        }

        /// <summary>
        /// Unlike the other creators, this one uses the widgetService argument instead of the
        /// injected service and sets no Parent on the result.
        /// </summary>
        public AnimatedDatapoolViewModel CreateAnimatedDatapoolViewModel(IProjectContext projectContext, IWidget animationContainer,
            IEnumerable<AnimationCurveViewModel> curves, ModelValue animationTarget, IWidgetService widgetService, IAnimationContainerViewModelInternal container)
        {
            return new AnimatedDatapoolViewModel(projectContext, animationContainer, curves, animationTarget, _datapoolLinkController, _windowManager, widgetService, container);
        }

        /// <summary>
        /// Broken-link rows receive only the project, container and curves, with no controllers.
        /// </summary>
        public AnimatedBrokenLinkPropertyViewModel CreateAnimatedBrokenLinkPropertyViewModel(IProjectContext projectContext, IWidget animationContainer,
            IEnumerable<AnimationCurveViewModel> curves, IViewModel parent)
        {
            return new AnimatedBrokenLinkPropertyViewModel(projectContext, animationContainer, curves)
            {
                Parent = parent
            };
        }

        public AnimationCurveViewModel CreateAnimationCurveViewModel(IWidget curve, ModelValue target, IProjectContext projectContext)
        {
            // CreatePreview is handed over as a delegate, so the curve view model builds its
            // preview later and supplies the parent itself.
            return new AnimationCurveViewModel(curve, target, CreatePreview, projectContext, _dispatcher, _renameController, _menuFactory);
        }

        private ICurvePreviewViewModel CreatePreview(IWidget widgetAnimation, IViewModel parent)
        {
            // The first factory that reports it can handle the curve wins, even if a later one
            // could also handle it.
            var previewFactory = _previewFactories.FirstOrDefault(pf => pf.CanHandle(widgetAnimation));
            ICurvePreviewViewModel preview = previewFactory?.CreatePreview(widgetAnimation);
            // Falls back to DefaultCurvePreviewViewModel when no factory accepts the curve or the
            // chosen factory returns null, so the curve view model always receives a preview.
            if (preview == null)
            {
                preview = new DefaultCurvePreviewViewModel(widgetAnimation);
            }
            // The parent is assigned here, whichever factory produced the preview, so the
            // factories themselves need not set it.
            preview.Parent = parent;
            return preview;
        }
    }
}
