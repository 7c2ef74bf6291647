/*
 * The entry animations of a view or template: the list, adding one, and the order of the animations.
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
    /// Entry-animation form of the generic VTA list: it sets the header texts and icon, creates new
    /// entry animations through VtaService, and turns each item of the configuration's
    /// EntryAnimations into a view model.
    /// </summary>
    class EntryAnimationListViewModel : VtaListViewModel<IEntryAnimationViewModel>
    {
        #region Constructor(s)

        /// <summary>
        /// The constructor only sets the display texts and the icon key; every dependency goes on
        /// to the base list view model.
        /// </summary>
        public EntryAnimationListViewModel(WidgetOrTemplate source, IProjectContext projectContext, IVtaSelectionProvider selectionProvider, IVtaListViewModelFactory viewModelFactory, IVtaService vtaService, INavigationController navigationController, IDispatcher dispatcher)
            : base(source, projectContext, selectionProvider, viewModelFactory, vtaService, navigationController, dispatcher)
        {
            Header = Resources.EntryAnimation_Header;
            AddCommandHeader = Resources.EntryAnimation_AddCommand_Header;
            AddCommandTooltip = Resources.EntryAnimation_AddCommand_Tooltip;
            IconKey = "Icon.EntryAnimation-S";
        }

        #endregion

        #region Methods

        /// <summary>
        /// The new entry animation is created for this list's Source inside the write session the
        /// caller supplies.
        /// </summary>
        protected override IViewTransitionAnimation CreateAnimation(IWriteSession session, WidgetOrTemplate target)
        {
            return VtaService.CreateEntryAnimation(session, ProjectContext, Source);
        }

        /// <summary>
        /// Wraps the configuration's EntryAnimations in an adapter. The adapter gets the
        /// Dispatcher, a factory callback that builds a view model for each entry animation, and a
        /// callback that disposes it.
        /// </summary>
        protected override IEnumerable<IEntryAnimationViewModel> CreateCollection(IViewTransitionAnimationConfiguration viewTransitionAnimationConfiguration)
        {
            return new ObservableCollectionAdapter<IEntryAnimationViewModel, IEntryAnimation>(
                viewTransitionAnimationConfiguration.EntryAnimations,
                Dispatcher,
                CreateEntryAnimationViewModel,
                DisposeEntryAnimationViewModel);
        }

        private IEntryAnimationViewModel CreateEntryAnimationViewModel(IEntryAnimation entryAnimation)
        {
            // ChangeOrder is the action the item uses to ask for a new position, and this list
            // becomes its parent.
            var viewModel = ViewModelFactory.CreateEntryAnimationViewModel(entryAnimation, ProjectContext, ChangeOrder, this);
            // UpdateOrder finds the item's index through its parent configuration, so Order is set
            // before the view model goes into the collection.
            viewModel.UpdateOrder();
            return viewModel;
        }

        private void DisposeEntryAnimationViewModel(IEntryAnimationViewModel obj)
        {
            // This is the adapter's dispose callback; it releases the item view model.
            obj.Dispose();
        }

        #endregion
    }
}
