/*
 * Drives the transition-animation property panel of one view or template. The constructor builds
 * the entry, exit and change animation lists. It adds popup-on and popup-off lists when GetNearest
 * finds an IDynamicStateMachine for the element or the element is a view template. It also makes
 * one add-animation menu item per list. Each list gets this instance as its IVtaSelectionProvider,
 * so all lists share one SelectedItem. Setting it refreshes the command states and publishes a
 * model selection. The delete, copy, paste, rename and jump-to commands all act on that selected
 * animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Animation.AnimationEditorCommon.Controls;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Service;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.View;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Misc;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;
using Prism.Commands;
using ExecutionMode = Jaldanex.Guide.Studio.Model.Actions.ExecutionMode;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    internal class VtaPropertyViewModel : Jaldanex.Guide.Ui.Mvvm.ViewModel, IVtaSelectionProvider, IDisposable
    {
        private readonly IProjectContext _projectContext;
        private readonly SelectionProducer _selectionProducer;
        private readonly IVtaListViewModelFactory _vtaListViewModelFactory;
        private readonly INavigationController _navigationController;
        private readonly IDispatcher _dispatcher;
        private readonly IModelElementService _modelElementService;
        private readonly ICopyPasteService _copyPasteService;

        /// <summary>
        /// Backing field of SelectedItem. Set it through the property so the command states and the
        /// published selection stay in step.
        /// </summary>
        private IViewTransitionAnimationViewModel _selectedItem;

        /// <summary>
        /// Source for animations, may be a view or a template
        /// </summary>
        public WidgetOrTemplate Source { get; }

        /// <summary>
        /// Source element, same as <see cref="Source"/> without its container information
        /// </summary>
        /// <remarks>
        /// The <see cref="WidgetOrTemplate"/> (same as the <see cref="Source"/>) encapsulates an WidgetsOrTemplate element
        /// with its optional container. The direct access to the source element decapsulates the <see cref="WidgetOrTemplate"/>
        /// in order to have direct access to the <see cref="WidgetOrTemplate.Element"/>.
        /// </remarks>
        public INamedModelElement SourceElement
        {
            get { return Source.Element; }
        }

        /// <summary>
        /// All available lists of animations on this view / template
        /// </summary>
        public IEnumerable<IVtaListHierarchyViewModel> AnimationLists { get; }

        /// <summary>
        /// Context menu items to add an animation to one of the lists
        /// </summary>
        public IEnumerable<IMenuItemViewModel> AddAnimationContextMenuItems { get; }

        /// <summary>
        /// Currently selected animation in any list.
        /// </summary>
        public IViewTransitionAnimationViewModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // This runs only when the value actually changes. Every command's CanExecute
                // depends on the selection, so bound controls must re-query them.
                if (SetProperty(ref _selectedItem, value, nameof(SelectedItem)))
                {
                    ((DelegateCommand)JumpToCommand).RaiseCanExecuteChanged();
                    DelegateCommandExtensions.RaiseCanExecuteChanged(DeleteCommand, CopyCommand, PasteCommand, ActivateRenameCommand, ActivateRenameGlobalCommand);

                    // When the selection is cleared, the source view or template is published
                    // instead, so the workbench still sees the source as selected.
                    if (_selectedItem == null)
                    {
                        _selectionProducer.Selection = ModelSelection.FromParts(SourceElement);
                    }
                    else
                    {
                        // Otherwise the published selection is the animation element referenced by
                        // the transition animation, not the row view model.
                        _selectionProducer.Selection =
                            ModelSelection.FromParts(_selectedItem.ViewTransitionAnimation.Animation);
                    }
                }
            }
        }

        /// <inheritdoc/>
        public ICommand JumpToCommand { get; }

        /// <inheritdoc/>
        public ICommand DeleteCommand { get; }

        /// <inheritdoc/>
        public ICommand CopyCommand { get; }

        /// <inheritdoc/>
        public ICommand PasteCommand { get; }

        /// <inheritdoc/>
        public ICommand ActivateRenameCommand { get; }

        /// <inheritdoc/>
        public ICommand ActivateRenameGlobalCommand { get; }

        public VtaPropertyViewModel(
            IProjectContext projectContext,
            WidgetOrTemplate source,
            SelectionProducer selectionProducer,
            IVtaListViewModelFactory vtaListViewModelFactory,
            INavigationController navigationController,
            IModelElementService modelElementService,
            ICopyPasteService copyPasteService,
            IDispatcher dispatcher)
        {
            Source = source;
            _projectContext = projectContext;
            _selectionProducer = selectionProducer;
            _vtaListViewModelFactory = vtaListViewModelFactory;
            _navigationController = navigationController;
            _modelElementService = modelElementService;
            _copyPasteService = copyPasteService;
            _dispatcher = dispatcher;

            // ToList runs the iterator once. AnimationLists is enumerated again for the menu
            // items, by SelectAnimation and by Dispose. Without ToList, each pass would call the
            // factories again and create new list view models.
            AnimationLists = CreateAnimationLists().ToList();

            // One menu item per list, in the same order, giving three or five items.
            AddAnimationContextMenuItems = AnimationLists.Select(CreateAddVtaMenuItem).ToList();

            // The rename commands use only IsVtaSelected. Copy, paste and jump-to also consult
            // their services.
            JumpToCommand = new DelegateCommand(OnJumpTo, CanJumpTo);
            DeleteCommand = new DelegateCommand(DeleteSelectedVta, IsVtaSelected);
            CopyCommand = new DelegateCommand(CopySelectedVta, CanCopySelectedVta);
            PasteCommand = new DelegateCommand(PasteSelectedVta, CanPasteSelectedVta);
            ActivateRenameCommand =
                new DelegateCommand(() => ActivateRenameForSelectedItem(RenameMode.Single), IsVtaSelected);
            ActivateRenameGlobalCommand =
                new DelegateCommand(() => ActivateRenameForSelectedItem(RenameMode.Multi), IsVtaSelected);
        }

        /// <summary>
        /// Yields the lists in a fixed order: entry, exit and change, then the two popup lists.
        /// </summary>
        private IEnumerable<IVtaListHierarchyViewModel> CreateAnimationLists()
        {
            yield return CreateVtaListHierarchyViewModel(_vtaListViewModelFactory.CreateEntryAnimationListViewModel);
            yield return CreateVtaListHierarchyViewModel(_vtaListViewModelFactory.CreateExitAnimationListViewModel);
            yield return CreateVtaListHierarchyViewModel(_vtaListViewModelFactory.CreateChangeAnimationListViewModel);

            INamedModelElement element = SourceElement;
            var state = element.GetNearest<IDynamicStateMachine>();

            if (state != null || element is IViewTemplate)
            // The element is used within an state or is a template.
            {
                yield return CreateVtaListHierarchyViewModel(_vtaListViewModelFactory.CreatePopupOnAnimationListViewModel);
                yield return CreateVtaListHierarchyViewModel(_vtaListViewModelFactory.CreatePopupOffAnimationListViewModel);
            }
        }

        /// <summary>
        /// Adapts a four-argument list factory to the two-argument form the hierarchy factory
        /// expects. The hierarchy supplies the source and parent when it calls the lambda, while
        /// this instance and the project context are bound here.
        /// </summary>
        private IVtaListHierarchyViewModel CreateVtaListHierarchyViewModel(
            System.Func<WidgetOrTemplate, IVtaSelectionProvider, IProjectContext, IViewModel, IVtaListViewModel> factory)
        {
            return _vtaListViewModelFactory.CreateVtaListHierarchyViewModel(
                Source,
                (source, parent) => factory(source, this, _projectContext, parent),
                this
                );
        }

        /// <summary>
        /// The menu item reuses the list's own add command, header and icon, so choosing it runs
        /// the same add action as the list.
        /// </summary>
        private IMenuItemViewModel CreateAddVtaMenuItem(IVtaListHierarchyViewModel vm)
        {
            return new MenuItemViewModel()
            {
                Header = vm.Animations.AddCommandHeader,
                Icon = vm.Animations.IconKey,
                Command = vm.Animations.AddCommand,
                Parent = this
            };
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            // Disposes the lists materialized in the constructor, not freshly created ones.
            AnimationLists.DisposeEnumerable();
        }

        private bool CanPasteSelectedVta()
        {
            // Without a selection there is no paste target.
            if (SelectedItem == null)
            {
                return false;
            }

            // The selected animation is the paste target, and the copy-paste service decides
            // whether pasting there is possible.
            var pasteContext = new PasteContext
            {
                TargetElement = SelectedItem.ViewTransitionAnimation,
                ProjectContext = _projectContext
            };

            return _copyPasteService.CanPaste(pasteContext);
        }

        private async void PasteSelectedVta()
        {
            var pasteContext = new PasteContext
            {
                TargetElement = SelectedItem.ViewTransitionAnimation,
                ProjectContext = _projectContext
            };

            // Once the asynchronous paste completes, its result is selected on the dispatcher.
            IModelElement pastedVta = await _copyPasteService.Paste(pasteContext);

            await _dispatcher.InvokeAsync(() =>
            {
                // SelectAnimation clears the selection if the result is not a view transition
                // animation or no list row holds it. The selection then falls back to the source
                // element.
                SelectAnimation(pastedVta as IViewTransitionAnimation);
                // Focus goes to whichever row ended up selected, if any.
                SelectedItem?.FocusTrigger.RequestFocus();
            });
        }

        private bool IsVtaSelected()
        {
            return SelectedItem != null;
        }

        private async void DeleteSelectedVta()
        {
            // The animation is captured before the await, so the deletion targets the element that
            // was selected when the command ran, even if SelectedItem changes meanwhile.
            IViewTransitionAnimation selectedVta = SelectedItem.ViewTransitionAnimation;

            // delete animation element
            await ModelAction.Execute(_projectContext,
                session =>
                {
                    _modelElementService.DeleteElements(session, _projectContext,
                        selectedVta);
                }, ExecutionMode.Interactive);

            await _dispatcher.InvokeAsync(() =>
            {
                // focus must be restored after deleting a animation link. The focus will be lost otherwise.
                SelectedItem?.FocusTrigger.RequestFocus();
            });
        }

        private void ActivateRenameForSelectedItem(RenameMode renameMode)
        {
            // Only sets Single or Multi rename mode on the selected row; nothing else happens
            // here.
            SelectedItem.RenameMode = renameMode;
        }

        private bool CanCopySelectedVta()
        {
            // IsVtaSelected short-circuits, so the service is never asked about a null selection.
            return IsVtaSelected() && _copyPasteService.CanCopy(_projectContext, SelectedItem.ViewTransitionAnimation);
        }

        private void CopySelectedVta()
        {
            _copyPasteService.Copy(_projectContext, SelectedItem.ViewTransitionAnimation);
        }

        private bool CanJumpTo()
        {
            return SelectedItem != null &&
                   _navigationController.CanJumpTo(SelectedItem.ViewTransitionAnimation);
        }

        private void OnJumpTo()
        {
            // Execution repeats the CanExecute check, so a stale command state cannot jump with no
            // selection or with a target the controller rejects.
            if (!CanJumpTo())
            {
                return;
            }

            var selectedVta = SelectedItem.ViewTransitionAnimation;
            // The workbench view model is looked up from this view model and passed to the
            // navigation controller together with the animation.
            var workbenchViewModel = this.FindTypedViewModel<IWorkbenchViewModel>();
            _navigationController.JumpTo(selectedVta, workbenchViewModel);
        }

        public void SelectAnimation(IViewTransitionAnimation vta)
        {
            // Flattens every row of every list and matches rows by Equals on the animation. With
            // no match, SelectedItem becomes null and the source element is published instead.
            var animation = AnimationLists.SelectMany(l => l.Animations.Animations)
                .FirstOrDefault(vm => Equals(vm.ViewTransitionAnimation, vta));

            SelectedItem = animation;
        }
    }
}
