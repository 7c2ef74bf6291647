/*
 * Handles the miscellaneous category of animation contexts, in which curves are bound to datapool
 * items. Opening the overlay shows a datapool link chooser that lists only items whose type fits
 * some curve target type, with a curves overlay as additional content. On accept, a curve widget
 * of the chosen type is created in the animation container with its target set to the chosen item.
 * The dialog is then closed, and the new curve is selected and put into rename mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.AnimationEditor;
using Jaldanex.Guide.Studio.Editor.Property.Links;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.TypeSystem;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using Jaldanex.Guide.Studio.Workbench.ViewModels;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    class MiscellaneousAnimationContextViewModel : AnimationContextViewModelBase
    {
        #region Data members

        private readonly IDatapoolLinkController _datapoolLinkController;

        /// <summary>
        /// Computed once in the constructor, so curve types that become available later are not
        /// reflected here.
        /// </summary>
        private readonly HashSet<IType> _curveTargetTypes;

        #endregion

        #region Constructor(s)

        public MiscellaneousAnimationContextViewModel(IProjectContext projectContext, IWidget animationContainer, IWidget widgetTree, Func<IWidget, bool> canBeAdded, IAnimationContainerViewModelInternal animationContainerViewModel, IWidgetService widgetService, IWindowManager windowManager, IAnimationEditorViewModelFactory viewModelFactory, IDatapoolLinkController datapoolLinkController, IDispatcher dispatcher)
            : base(projectContext, animationContainer, widgetTree, canBeAdded, animationContainerViewModel, widgetService, windowManager, viewModelFactory, dispatcher)
        {
            _datapoolLinkController = datapoolLinkController;

            Header = Resources.AnimationEditor_Miscellaneous_Category;

            ContextMenuHeader = new MiscellaneousContextHeaderViewModel(Resources.AnimationEditor_ContextMenu_DatapoolItem);

            _curveTargetTypes = GetCurveTargetTypes();
        }

        private HashSet<IType> GetCurveTargetTypes()
        {
            var curveTypes = CurveUtils.GetCurveTypes(ProjectContext);
            // Collects the target member type of each curve type. The HashSet drops duplicates
            // when several curves share a target type.
            return new HashSet<IType>(curveTypes.Select(type => CurveUtils.GetTargetMember(type).Type));
        }

        #endregion

        #region Methods

        protected override void OpenOverlay(object anchor)
        {
            // FilterDatapools limits which datapool items the chooser lists, and the curves
            // overlay supplies the curve type choice read back on accept.
            var overlayViewModel = _datapoolLinkController.CreateOverlayToAnimate(ProjectContext, FilterDatapools, new CurvesOverlayViewModel(ProjectContext));
            overlayViewModel.AcceptCallback = AcceptDatapoolLink;
            overlayViewModel.DiscardCallback = DiscardLinkOverlay;
            overlayViewModel.DialogAnchor = anchor;

            WindowManager.ShowDialog(overlayViewModel, this.FindTypedViewModel<IWorkbenchViewModel>());
        }

        private async void AcceptDatapoolLink(DatapoolLinkViewModel viewModel)
        {
            // Both selections are read before the dialog is closed.
            var datapoolItem = viewModel.SelectedItem.Data.DatapoolItem;
            var curveOverlayViewModel = (CurvesOverlayViewModel)viewModel.AdditionalContent;
            var curveType = curveOverlayViewModel.SelectedItem.Type;

            // The initializer lambda sets the curve's target to the datapool item inside the same
            // model action that creates the widget.
            var curve = await ModelAction.Execute(ProjectContext, session => WidgetService.CreateWidget(session, ProjectContext, AnimationContainer, curveType, null, 0, 0, -1, widget => CurveUtils.SetCurveTargetToDatapool(widget, datapoolItem)));

            CloseChooserDialog(viewModel);

            // Selection and rename run only after the awaited creation has returned the new curve.
            AnimationContainerViewModel.SelectCurve(curve);
            AnimationContainerViewModel.ActivateRenameCurve(curve);
        }

        private bool FilterDatapools(IDpItem datapool)
        {
            // An item is kept if any curve target type is assignable from its item type. An item
            // of a type derived from a target type therefore also passes.
            return _curveTargetTypes.Any(type => type.IsAssignableFrom(datapool.ItemType));
        }

        #endregion
    }
}
