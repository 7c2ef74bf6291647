/*
 * Builds the animation list view models, one kind each for entry, exit, change, popup-on and
 * popup-off animations, and the item view models for those same kinds. Each view model gets the
 * services it needs from fields filled by constructor injection. The class is exported through MEF
 * as IVtaListViewModelFactory, and every list view model receives this factory as its
 * ViewModelFactory. Each of the five list creators sets Parent and then calls Init. Init fills the
 * list only if the project already has a configuration for the source; otherwise the list stays
 * empty until one is added to the root namespace.
 */
using Jaldanex.Guide.Studio.Animation.Controller;
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Editor.Property.Editor;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;
using System;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// MEF registers this class under the interface type, so importers of IVtaListViewModelFactory
    /// get this implementation.
    /// </summary>
    [Export(typeof(IVtaListViewModelFactory))]
    internal class VtaListViewModelFactory : IVtaListViewModelFactory
    {
        /// <summary>
        /// Held only to be passed on: list view models get the VTA service, navigation controller
        /// and dispatcher, item view models get the menu, rename, value-editor, model-element
        /// services and dispatcher, and the change-animation kinds also get the overlay controller.
        /// </summary>
        private readonly IVtaService _vtaService;
        private readonly IDispatcher _dispatcher;
        private readonly IMenuFactory _menuFactory;
        private readonly IChangeAnimationOverlayController _changeAnimationOverlayController;
        private readonly IRenameController _renameController;
        private readonly IValueEditorProvider _valueEditorProvider;
        private readonly IModelElementService _modelElementService;
        private readonly INavigationController _navigationController;

        /// <summary>
        /// The MEF container calls this constructor and supplies every parameter from its exports.
        /// </summary>
        [ImportingConstructor]
        public VtaListViewModelFactory(
            IVtaService vtaService,
            IDispatcher dispatcher,
            IWindowManager windowManager,
            IMenuFactory menuFactory,
            IChangeAnimationOverlayController changeAnimationOverlayController,
            IRenameController renameController,
            IValueEditorProvider valueEditorProvider,
            IModelElementService modelElementService,
            INavigationController navigationController)
        {
            _vtaService = vtaService;
            _dispatcher = dispatcher;
            _menuFactory = menuFactory;
            _changeAnimationOverlayController = changeAnimationOverlayController;
            _renameController = renameController;
            _valueEditorProvider = valueEditorProvider;
            _modelElementService = modelElementService;
            _navigationController = navigationController;
        }

        /// <summary>
        /// Only wraps source and the list-creation delegate in a hierarchy view model with the
        /// given parent; unlike the five list creators it runs no Init.
        /// </summary>
        public IVtaListHierarchyViewModel CreateVtaListHierarchyViewModel(
            WidgetOrTemplate source,
            CreateVtaListViewModel factory,
            IViewModel parent)
        {
            return new VtaListHierarchyViewModel(source, factory)
            {
                Parent = parent
            };
        }

        /// <summary>
        /// Searches all VTA configurations of the project for the one that belongs to
        /// viewModel.Source. Example: for a widget with no configuration yet, Init is skipped, so
        /// its Collection stays null and HasItems false. That lasts until the list's own
        /// configuration handler sees a matching configuration added.
        /// </summary>
        private void Init(IVtaListViewModel viewModel)
        {
            var configurations = viewModel.ProjectContext.Project.GetAllVtaConfigurations();
            if (configurations.FindConfiguration(viewModel.Source) is { } configuration)
            {
                viewModel.Init(configuration);
            }
        }
        
        public IVtaListViewModel CreateEntryAnimationListViewModel(
            WidgetOrTemplate source,
            IVtaSelectionProvider selectionProvider,
            IProjectContext projectContext,
            IViewModel parent)
        {
            // Parent is set in the object initializer, so it is already in place when Init fills
            // the list.
            var vm = new EntryAnimationListViewModel(
                source,
                projectContext,
                selectionProvider,
                this,
                _vtaService,
                _navigationController,
                _dispatcher)
            {
                Parent = parent
            };
            Init(vm);
            return vm;
        }
        
        public IVtaListViewModel CreateExitAnimationListViewModel(
            WidgetOrTemplate source,
            IVtaSelectionProvider selectionProvider,
            IProjectContext projectContext,
            IViewModel parent)
        {
            // Same steps as the entry list; only the concrete list type differs.
            var vm = new ExitAnimationListViewModel(
                source,
                projectContext,
                selectionProvider,
                this,
                _vtaService,
                _navigationController,
                _dispatcher)
            {
                Parent = parent
            };
            Init(vm);
            return vm;
        }

        public IVtaListViewModel CreateChangeAnimationListViewModel(
            WidgetOrTemplate source,
            IVtaSelectionProvider selectionProvider,
            IProjectContext projectContext,
            IViewModel parent)
        {
            // Only the change list also receives the change-animation overlay controller, passed
            // between the VTA service and the navigation controller.
            var vm = new ChangeAnimationListViewModel(
                source,
                projectContext,
                selectionProvider,
                this,
                _vtaService,
                _changeAnimationOverlayController,
                _navigationController,
                _dispatcher)
            {
                Parent = parent
            };
            Init(vm);
            return vm;
        }
        
        public IVtaListViewModel CreatePopupOnAnimationListViewModel(
            WidgetOrTemplate source,
            IVtaSelectionProvider selectionProvider,
            IProjectContext projectContext,
            IViewModel parent)
        {
            // Built the same way as the entry list, with the popup-on list type.
            var vm = new PopupOnAnimationListViewModel(
                source,
                projectContext,
                selectionProvider,
                this,
                _vtaService,
                _navigationController,
                _dispatcher)
            {
                Parent = parent
            };
            Init(vm);
            return vm;
        }
        
        public IVtaListViewModel CreatePopupOffAnimationListViewModel(
            WidgetOrTemplate source,
            IVtaSelectionProvider selectionProvider,
            IProjectContext projectContext,
            IViewModel parent)
        {
            // Built the same way as the entry list, with the popup-off list type.
            var vm = new PopupOffAnimationListViewModel(
                source,
                projectContext,
                selectionProvider,
                this,
                _vtaService,
                _navigationController,
                _dispatcher)
            {
                Parent = parent
            };
            Init(vm);
            return vm;
        }

        /// <summary>
        /// changeOrderAction has the shape of VtaListViewModel.ChangeOrder, taking an animation and
        /// its new order; the item view model is returned without any Init call.
        /// </summary>
        public IEntryAnimationViewModel CreateEntryAnimationViewModel(
            IEntryAnimation entryAnimation,
            IProjectContext projectContext,
            Action<IViewTransitionAnimation, int> changeOrderAction,
            IViewModel parent)
        {
            return new EntryAnimationViewModel(
                entryAnimation,
                projectContext,
                changeOrderAction,
                _menuFactory,
                _renameController,
                _valueEditorProvider,
                _modelElementService,
                _dispatcher)
            {
                Parent = parent
            };
        }
        
        public IExitAnimationViewModel CreateExitAnimationViewModel(
            IExitAnimation exitAnimation,
            IProjectContext projectContext,
            Action<IViewTransitionAnimation, int> changeOrderAction,
            IViewModel parent)
        {
            // Same arguments as the entry item, with the exit animation and item type.
            return new ExitAnimationViewModel(
                exitAnimation,
                projectContext,
                changeOrderAction,
                _menuFactory,
                _renameController,
                _valueEditorProvider,
                _modelElementService,
                _dispatcher)
            {
                Parent = parent
            };
        }
        
        /// <summary>
        /// Unlike the other item creators, this one also takes source and passes the overlay
        /// controller, ahead of the menu factory.
        /// </summary>
        public IChangeAnimationViewModel CreateChangeAnimationViewModel(
            IChangeAnimation changeAnimation,
            WidgetOrTemplate source,
            IProjectContext projectContext,
            Action<IViewTransitionAnimation, int> changeOrderAction,
            IViewModel parent)
        {
            return new ChangeAnimationViewModel(
                changeAnimation,
                source,
                projectContext,
                changeOrderAction,
                _changeAnimationOverlayController,
                _menuFactory,
                _renameController,
                _valueEditorProvider,
                _modelElementService,
                _dispatcher)
            {
                Parent = parent
            };
        }
        
        public IPopupOnAnimationViewModel CreatePopupOnAnimationViewModel(
            IPopupOnAnimation popupOnAnimation,
            IProjectContext projectContext,
            Action<IViewTransitionAnimation, int> changeOrderAction,
            IViewModel parent)
        {
            // Same construction as the entry item, for a popup-on animation.
            return new PopupOnAnimationViewModel(
                popupOnAnimation,
                projectContext,
                changeOrderAction,
                _menuFactory,
                _renameController,
                _valueEditorProvider,
                _modelElementService,
                _dispatcher)
            {
                Parent = parent
            };
        }
        
        public IPopupOffAnimationViewModel CreatePopupOffAnimationViewModel(
            IPopupOffAnimation popupOffAnimation,
            IProjectContext projectContext,
            Action<IViewTransitionAnimation, int> changeOrderAction,
            IViewModel parent)
        {
            // Same construction as the entry item, for a popup-off animation.
            return new PopupOffAnimationViewModel(
                popupOffAnimation,
                projectContext,
                changeOrderAction,
                _menuFactory,
                _renameController,
                _valueEditorProvider,
                _modelElementService,
                _dispatcher)
            {
                Parent = parent
            };
        }
    }
}
