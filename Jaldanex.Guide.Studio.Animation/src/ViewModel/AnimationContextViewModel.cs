/*
 * Represents one widget tree as a context row in the animation editor, with a header that shows
 * the tree. Opening the overlay shows a widget-property chooser that has a curve-type panel
 * attached to it. Accepting creates a curve widget in the animation container that targets the
 * chosen property, closes the chooser, then selects the new curve and starts renaming it.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Prism.Commands;
using Jaldanex.Guide.Studio.Animation.Controller;
using Jaldanex.Guide.Studio.Editor.Property.Element;
using Jaldanex.Guide.Studio.Editor.Property.Links;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.TargetTypes;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    internal class AnimationContextViewModel : AnimationContextViewModelBase
    {
        private readonly IAnimationPropertyLinkController _animationPropertyLinkController;

        /// <summary>
        /// Initializes a new instance of the <see cref="AnimationContextViewModel"/> class.
        /// </summary>
        public AnimationContextViewModel(
            IProjectContext projectContext,
            IWidget animationContainer,
            IWidget widgetTree,
            string header,
            Func<IWidget, bool> canBeAdded,
            IAnimationContainerViewModelInternal animationContainerViewModel,
            IWidgetService widgetService,
            IWindowManager windowManager,
            IAnimationPropertyLinkController animationPropertyLinkController,
            IAnimationEditorViewModelFactory viewModelFactory,
            IDispatcher dispatcher)
            : base(projectContext, animationContainer, widgetTree, canBeAdded, animationContainerViewModel, widgetService, windowManager, viewModelFactory, dispatcher)
        {
            _animationPropertyLinkController = animationPropertyLinkController;

            // The same header object serves as both the context menu header and the row header.
            ContextMenuHeader = new ContextHeaderViewModel(widgetTree, header);
            Header = ContextMenuHeader;
        }

        protected override void OpenOverlay(object anchor)
        {
            // The CurvesOverlayViewModel goes in as extra content; AcceptWidgetPropertyLink reads
            // it back through AdditionalContent to find the chosen curve type.
            WidgetPropertyLinkViewModel linkViewModel = _animationPropertyLinkController.CreateOverlayForAnimationEditor(
                WidgetTree, null!, ProjectContext, new CurvesOverlayViewModel(ProjectContext), AnimationContainer);
            linkViewModel.AcceptCallback = AcceptWidgetPropertyLink;
            // Discarding is handled by the base class's DiscardLinkOverlay.
            linkViewModel.DiscardCallback = DiscardLinkOverlay;
            linkViewModel.DialogAnchor = anchor;

            IWorkbenchViewModel workspaceViewModel = this.FindTypedViewModel<IWorkbenchViewModel>()!;
            WindowManager.ShowDialog(linkViewModel, workspaceViewModel);
        }

        private async void AcceptWidgetPropertyLink(WidgetPropertyLinkViewModel viewModel)
        {
            // The chooser's selection is assumed to be a WidgetPropertyViewModel, and the extra
            // content the CurvesOverlayViewModel passed in OpenOverlay.
            WidgetPropertyViewModel selectedWidget = (WidgetPropertyViewModel)viewModel.SelectedItem!;
            CurvesOverlayViewModel curves = (CurvesOverlayViewModel)viewModel.AdditionalContent!;

            IWidgetType curveType = curves.SelectedItem?.Type!;
            IPropertyContainer selectedPropertyContainer = selectedWidget.PropertyContainer!;
            IWidgetPropertyHandle selectedWidgetProperty = selectedWidget.Property!;
            // The curve is created and awaited before the chooser closes, so the chooser's
            // selection stays valid until creation has finished.
            IWidget curveWidget = await CreateCurveWidget(curveType, selectedPropertyContainer, selectedWidgetProperty);

            CloseChooserDialog(viewModel!);
            // Select, then rename, acting on the widget that the model action returned.
            AnimationContainerViewModel.SelectCurve(curveWidget);
            AnimationContainerViewModel.ActivateRenameCurve(curveWidget);
        }

        private Task<IWidget> CreateCurveWidget(IWidgetType curveType, IPropertyContainer selectedPropertyContainer, IWidgetPropertyHandle selectedWidgetProperty)
        {
            // The creation callback sets the curve's target to the chosen property inside the same
            // model session, so creating the curve and linking it happen in one action.
            return ModelAction.Execute(ProjectContext, session => WidgetService.CreateWidget(
                session,
                ProjectContext,
                AnimationContainer,
                curveType,
                null!,
                0,
                0,
                -1,
                w => CurveUtils.SetCurveTargetToWidgetProperty(selectedPropertyContainer, selectedWidgetProperty, w)));
        }
    }
}
