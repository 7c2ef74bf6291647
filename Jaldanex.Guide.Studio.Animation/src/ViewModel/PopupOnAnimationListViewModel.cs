/*
 * Lists the popup-on animations of one source widget or template. The collection mirrors the
 * configuration's PopupOnAnimations: the adapter creates a view model for each model item and
 * disposes it on removal. The add command is left to the base class, which calls CreateAnimation;
 * only headers, tooltip and icon are set here.
 */
using System.Collections.Generic;
using Jaldanex.Guide.Studio.AnimationEditor;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    class PopupOnAnimationListViewModel : VtaListViewModel<IPopupOnAnimationViewModel>
    {
        #region Constructor(s)

        public PopupOnAnimationListViewModel(WidgetOrTemplate source, IProjectContext projectContext, IVtaSelectionProvider selectionProvider, IVtaListViewModelFactory viewModelFactory, IVtaService vtaService, INavigationController navigationController, IDispatcher dispatcher)
            : base(source, projectContext, selectionProvider, viewModelFactory, vtaService, navigationController, dispatcher)
        {
            Header = Resources.PopupOnAnimation_Header;
            // The resource names are used as they are declared.
            AddCommandHeader = Resources.PopupOnAnimation_AddCommnad_Header;
            AddCommandTooltip = Resources.PopupOnAnimation_AddCommnad_Tooltip;
            IconKey = "Icon.PopUpOnAnimation-S";
        }

        #endregion

        #region Methods

        protected override IViewTransitionAnimation CreateAnimation(IWriteSession session, WidgetOrTemplate target)
        {
            // The target argument is ignored, and the animation is created from Source alone.
            return VtaService.CreatePopupOnAnimation(session, ProjectContext, Source);
        }

        protected override IEnumerable<IPopupOnAnimationViewModel> CreateCollection(IViewTransitionAnimationConfiguration viewTransitionAnimationConfiguration)
        {
            return new ObservableCollectionAdapter<IPopupOnAnimationViewModel, IPopupOnAnimation>(
                viewTransitionAnimationConfiguration.PopupOnAnimations,
                Dispatcher,
                CreatePopupOnAnimationViewModel,
                DisposePopupOnAnimationViewModel);
        }

        private IPopupOnAnimationViewModel CreatePopupOnAnimationViewModel(IPopupOnAnimation popupOnAnimation)
        {
            // ChangeOrder and this list are passed so that the item can request a reorder.
            var viewModel = ViewModelFactory.CreatePopupOnAnimationViewModel(popupOnAnimation, ProjectContext, ChangeOrder, this);
            // Sets Order from the item's current index in the configuration before it is shown.
            viewModel.UpdateOrder();
            return viewModel;
        }

        private void DisposePopupOnAnimationViewModel(IPopupOnAnimationViewModel obj)
        {
            // Called by the adapter when an animation leaves the configuration.
            obj.Dispose();
        }

        #endregion
    }
}
