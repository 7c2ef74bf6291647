/*
 * The exit animations of a view or template: the list, adding one, and the order of the animations.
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
    /// <summary>
    /// Exit-animation form of the generic VTA list: it sets the header texts and icon, creates new
    /// exit animations through VtaService, and turns each item of the configuration's
    /// ExitAnimations into a view model.
    /// </summary>
    class ExitAnimationListViewModel : VtaListViewModel<IExitAnimationViewModel>
    {
        #region Constructor(s)

        /// <summary>
        /// The constructor only sets the display texts and the icon key; every dependency goes on
        /// to the base list view model.
        /// </summary>
        public ExitAnimationListViewModel(WidgetOrTemplate source, IProjectContext projectContext, IVtaSelectionProvider selectionProvider, IVtaListViewModelFactory viewModelFactory, IVtaService vtaService, INavigationController navigationController, IDispatcher dispatcher)
            : base(source, projectContext, selectionProvider, viewModelFactory, vtaService, navigationController, dispatcher)
        {
            Header = Resources.ExitAnimation_Header;
            AddCommandHeader = Resources.ExitAnimation_AddCommand_Header;
            AddCommandTooltip = Resources.ExitAnimation_AddCommand_Tooltip;
            IconKey = "Icon.ExitAnimation-S";
        }

        #endregion

        #region Methods

        /// <summary>
        /// The new exit animation is created for this list's Source inside the write session the
        /// caller supplies.
        /// </summary>
        protected override IViewTransitionAnimation CreateAnimation(IWriteSession session, WidgetOrTemplate target)
        {
            return VtaService.CreateExitAnimation(session, ProjectContext, Source);
        }

        /// <summary>
        /// Wraps the configuration's ExitAnimations in an adapter. The adapter gets the Dispatcher,
        /// a factory callback that builds a view model for each exit animation, and a callback that
        /// disposes it.
        /// </summary>
        protected override IEnumerable<IExitAnimationViewModel> CreateCollection(IViewTransitionAnimationConfiguration viewTransitionAnimationConfiguration)
        {
            return new ObservableCollectionAdapter<IExitAnimationViewModel, IExitAnimation>(
                viewTransitionAnimationConfiguration.ExitAnimations,
                Dispatcher,
                CreateExitAnimationViewModel,
                DisposeExitAnimationViewModel);
        }

        private IExitAnimationViewModel CreateExitAnimationViewModel(IExitAnimation exitAnimation)
        {
            // ChangeOrder is the action the item uses to ask for a new position, and this list
            // becomes its parent.
            var viewModel = ViewModelFactory.CreateExitAnimationViewModel(exitAnimation, ProjectContext, ChangeOrder, this);
            // UpdateOrder finds the item's index through its parent configuration, so Order is set
            // before the view model goes into the collection.
            viewModel.UpdateOrder();
            return viewModel;
        }

        private void DisposeExitAnimationViewModel(IExitAnimationViewModel obj)
        {
            // This is the adapter's dispose callback; it releases the item view model.
            obj.Dispose();
        }

        #endregion
    }
}
