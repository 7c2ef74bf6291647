/*
 * Lists the change animations of one source widget or template. The collection mirrors the
 * configuration's ChangeAnimations: the adapter builds a view model for each model item and
 * disposes it when the item leaves. Unlike the popup lists, adding does not create an animation
 * straight away. It opens an overlay through the change-animation controller and passes it
 * CreateAnimationInternal, which the controller uses to create the animation once a target is
 * chosen.
 */
using System.Collections.Generic;
using Jaldanex.Guide.Studio.AnimationEditor;
using Jaldanex.Guide.Studio.Animation.Controller;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using Prism.Commands;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    class ChangeAnimationListViewModel : VtaListViewModel<IChangeAnimationViewModel>
    {
        #region Data members

        /// <summary>
        /// Opens the overlay in which the user picks the target of a new change animation.
        /// </summary>
        private readonly IChangeAnimationOverlayController _changeAnimationOverlayController;

        #endregion

        #region Constructor(s)

        public ChangeAnimationListViewModel(WidgetOrTemplate source, IProjectContext projectContext, IVtaSelectionProvider selectionProvider, IVtaListViewModelFactory viewModelFactory, IVtaService vtaService, IChangeAnimationOverlayController changeAnimationOverlayController, INavigationController navigationController, IDispatcher dispatcher)
            : base(source, projectContext, selectionProvider, viewModelFactory, vtaService, navigationController, dispatcher)
        {
            _changeAnimationOverlayController = changeAnimationOverlayController;

            // Replaces the add command with one that opens the overlay. The command parameter is
            // used as the overlay's anchor.
            AddCommand = new DelegateCommand<object>(AddChangeAnimation);

            Header = Resources.ChangeAnimation_Header;
            AddCommandHeader = Resources.ChangeAnimation_AddCommand_Header;
            AddCommandTooltip = Resources.ChangeAnimation_AddCommand_Tooltip;
            IconKey = "Icon.ChangeAnimation-S";
        }

        #endregion

        #region Methods

        protected override IViewTransitionAnimation CreateAnimation(IWriteSession session, WidgetOrTemplate target)
        {
            // Unlike the popup lists, the target chosen in the overlay is passed on to the service
            // along with Source.
            return VtaService.CreateChangeAnimation(session, ProjectContext, Source, target);
        }

        protected override IEnumerable<IChangeAnimationViewModel> CreateCollection(IViewTransitionAnimationConfiguration viewTransitionAnimationConfiguration)
        {
            return new ObservableCollectionAdapter<IChangeAnimationViewModel, IChangeAnimation>(
                viewTransitionAnimationConfiguration.ChangeAnimations,
                Dispatcher,
                CreateChangeAnimationViewModel,
                DisposeChangeAnimationViewModel);
        }

        private void AddChangeAnimation(object anchor)
        {
            // The workbench view model is found from this view model and passed as the owner of
            // the overlay.
            _changeAnimationOverlayController.AddChangeAnimation(ProjectContext, Source, CreateAnimationInternal, this.FindTypedViewModel<IWorkbenchViewModel>(), anchor);
        }

        private IChangeAnimationViewModel CreateChangeAnimationViewModel(IChangeAnimation changeAnimation)
        {
            // ChangeOrder and this list are handed to each item so that it can ask the list to
            // reorder it.
            var viewModel = ViewModelFactory.CreateChangeAnimationViewModel(changeAnimation, Source, ProjectContext, ChangeOrder, this);
            // Sets the item's Order to its current index in the configuration before the item is
            // shown.
            viewModel.UpdateOrder();
            return viewModel;
        }

        private void DisposeChangeAnimationViewModel(IChangeAnimationViewModel obj)
        {
            // Called by the adapter when a change animation is removed, so that the item releases
            // what it holds.
            obj.Dispose();
        }

        #endregion
    }
}
