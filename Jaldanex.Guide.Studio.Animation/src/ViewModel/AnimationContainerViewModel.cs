using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Service;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.ModelUtils;
using Jaldanex.Guide.Studio.UiLibrary;
using Jaldanex.Guide.Studio.Utilities;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Ui.Tools;
using Jaldanex.Guide.Utilities;
using Prism.Commands;
using ExecutionMode = Jaldanex.Guide.Studio.Model.Actions.ExecutionMode;
using Jaldanex.Guide.Studio.Mvvm;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Represents the main viewmodel for the <see cref="Animation.View.AnimationEditorView"/>.
    /// </summary>
    internal class AnimationContainerViewModel : Jaldanex.Guide.Ui.Mvvm.ViewModel, IAnimationContainerViewModelInternal
    {
        #region Private Fields

        private readonly IWindowManager _windowManager;
        private readonly IModelElementService _modelElementService;
        private readonly ICopyPasteService _copyPasteService;
        private readonly Action<ModelSelection> _publishSelectionAction;
        private readonly IProjectContext _projectContext;
        private readonly IDispatcher _dispatcher;

        private AnimationTreeGridRowViewModel _selectedRow;

        private IEnumerable<AnimationContextViewModelBase> _contexts;
        private IEnumerable<IMenuItemViewModel> _contextMenuItems;

        #endregion

        #region Properties

        /// <summary>
        /// The <see cref="IWidget" />, which serves as animation container
        /// </summary>
        public IWidget WidgetAnimationContainer { get; }

        /// <summary>
        /// The different contexts for this view
        /// </summary>
        public IEnumerable<AnimationContextViewModelBase> Contexts
        {
            get => _contexts;
            private set => SetProperty(ref _contexts, value);
        }

        /// <summary>
        /// The selected row in the tree view
        /// </summary>
        public AnimationTreeGridRowViewModel SelectedRow
        {
            get => _selectedRow;
            set
            {
                if (!UpdateSelectedRow(value))
                {
                    return;
                }
                
                // SelectedRow changed. Delete Copy... commands "can execute" might change
                // Note: This is based on the assumption that SelectedRow handling is
                // executed on the UI thread. If this assumption changes we have to
                // invoke those commands asynchronously somehow.
                var selection = GetModelSelectionFromRow(_selectedRow);
                if (selection != null)
                {
                    _publishSelectionAction(selection);
                }

                RaiseSelectedRowCommandsCanExecuteChanged();
            }
        }

        /// <summary>
        /// Deletes the selected animation curve from this container
        /// </summary>
        public ICommand DeleteCommand { get; }

        /// <summary>
        /// Copies the selected animation curve into the copy paste manager
        /// </summary>
        public ICommand CopyCommand { get; }

        /// <summary>
        /// Pastes the selected animation curve from the copy paste manager to the selected container
        /// </summary>
        public ICommand PasteCommand { get; }

        /// <summary>
        /// Activates renaming for the selected animation curve
        /// </summary>
        public ICommand ActivateRenameCommand { get; }

        /// <summary>
        /// Activates global renaming for the selected animation curve
        /// </summary>
        public ICommand ActivateGlobalRenameCommand { get; }

        /// <summary>
        /// The sub menu items for the add to animation container sub menu
        /// </summary>
        public IEnumerable<IMenuItemViewModel> ContextMenuItems
        {
            get => _contextMenuItems;
            private set => SetProperty(ref _contextMenuItems, value);
        }

        #endregion

        #region Life cycle

        /// <summary>
        /// Initializes a new instance of the <see cref="AnimationContainerViewModel"/> class.
        /// </summary>
        /// <param name="projectContext">The project context</param>
        /// <param name="animationContainer">The animation container widget</param>
        /// <param name="dispatcher">Dispatcher</param>
        /// <param name="windowManager">The viewmodel mediator responsible for managing window creation</param>
        /// <param name="modelElementService">The model element service responsible for deletion of model elements</param>
        /// <param name="copyPasteService">The copy paste service responsible for copying and pasting of model elements</param>
        /// <param name="publishSelectionAction">Callback for selection publishing</param>
        public AnimationContainerViewModel(
            IProjectContext projectContext,
            IWidget animationContainer,
            IDispatcher dispatcher,
            IWindowManager windowManager,
            IModelElementService modelElementService,
            ICopyPasteService copyPasteService,
            Action<ModelSelection> publishSelectionAction)
        {
            _projectContext = projectContext;
            _dispatcher = dispatcher;
            _windowManager = windowManager;
            _modelElementService = modelElementService;
            _copyPasteService = copyPasteService;
            _publishSelectionAction = publishSelectionAction;

            Contexts = Enumerable.Empty<AnimationContextViewModelBase>();
            ContextMenuItems = Enumerable.Empty<IMenuItemViewModel>();
            
            WidgetAnimationContainer = animationContainer;

            DeleteCommand = new DelegateCommand(DeleteSelectedCurve, CanDeleteSelectedCurve);
            CopyCommand = new DelegateCommand(CopySelectedCurve, CanCopySelectedCurve);
            PasteCommand = new DelegateCommand(PasteSelectedCurve, CanPasteSelectedCurve);
            ActivateRenameCommand = new DelegateCommand(() => ActivateRenameCurve(RenameMode.Rename), CanActivateRenameCurve);
            ActivateGlobalRenameCommand = new DelegateCommand(() => ActivateRenameCurve(RenameMode.GlobalRename), CanActivateRenameCurve);
        }

        #endregion

        #region Contexts

        /// <summary>
        /// Initializes the contexts.
        /// </summary>
        /// <param name="contexts">The animation contexts</param>
        public void InitContexts(IReadOnlyList<AnimationContextViewModelBase> contexts)
        {
            Contexts = contexts;
            ContextMenuItems = CreateContextMenuItems(contexts);
            SubscribeCurveTargetUpdated();
        }

        /// <summary>
        /// Subscribes the assigned <see cref="OnCurveTargetUpdated"/> method for the contexts <see cref="IAnimatedCurveOwner.CurveTargetUpdated"/> for dynamic updates of the internal ui representation of animation curves.
        /// </summary>
        private void SubscribeCurveTargetUpdated()
        {
            foreach (AnimationContextViewModelBase context in Contexts)
            {
                context.CurveTargetUpdated += OnCurveTargetUpdated;
            }
        }

        /// <summary>
        /// This method is called, when any of the <see cref="Contexts"/> updates their assigned curves.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="notifyCollectionChangedEventArgs">Collection change data</param>
        private void OnCurveTargetUpdated(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            foreach (AnimationContextViewModelBase context in Contexts)
            {
                if (context != sender)
                {
                    context.UpdateAnimationCurves(notifyCollectionChangedEventArgs);
                }
            }
            ContextMenuItems = CreateContextMenuItems(Contexts);
        }

        /// <summary>
        /// Creates all context menu items based on the default contexts from the animation editor and custom animation contexts.
        /// </summary>
        /// <param name="contexts">The available contexts</param>
        /// <returns>The created context menu items</returns>
        private IEnumerable<IMenuItemViewModel> CreateContextMenuItems(IEnumerable<AnimationContextViewModelBase> contexts)
        {
            foreach (AnimationContextViewModelBase context in contexts)
            {
                yield return new MenuItemViewModel
                {
                    Command = context.OpenOverlayCommand,
                    Header = context.ContextMenuHeader,
                    RecognizesAccessKey = false
                };
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes all non disposed members of this class
        /// </summary>
        public virtual void Dispose()
        {
            UnsubscribeCurveTargetUpdated();

            // Dispose all view model members which can be disposed
            Contexts.DisposeEnumerable();
            Contexts = null;

            ContextMenuItems.DisposeEnumerable();
            ContextMenuItems = null;

            Parent = null;
        }

        /// <summary>
        /// Unsubscribes the <see cref="OnCurveTargetUpdated"/> method from the currently active <see cref="Contexts"/>.
        /// </summary>
        private void UnsubscribeCurveTargetUpdated()
        {
            if (Contexts == null)
            {
                return;
            }

            foreach (AnimationContextViewModelBase context in Contexts)
            {
                context.CurveTargetUpdated -= OnCurveTargetUpdated;
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Determines, if the delete command can be executed
        /// </summary>
        private bool CanDeleteSelectedCurve()
        {
            return SelectedRow is AnimationCurveViewModel;
        }

        /// <summary>
        /// Determines, if the copy command can be executed
        /// </summary>
        private bool CanCopySelectedCurve()
        {
            if (SelectedRow is AnimationCurveViewModel selectedCurve)
            {
                return _copyPasteService.CanCopy(_projectContext, selectedCurve.Curve);
            }

            return false;
        }

        /// <summary>
        /// Determines, if the paste command can be executed
        /// </summary>
        private bool CanPasteSelectedCurve()
        {
            if (WidgetAnimationContainer == null)
            {
                return false;
            }

            PasteContext context = new PasteContext
            {
                TargetElement = WidgetAnimationContainer,
                ProjectContext = _projectContext
            };

            return _copyPasteService.CanPaste(context);
        }

        private bool CanActivateRenameCurve()
        {
            return SelectedRow is AnimationCurveViewModel;
        }

        /// <summary>
        /// Deletes the selected animation curve in a write command
        /// </summary>
        private async void DeleteSelectedCurve()
        {
            AnimationCurveViewModel curveToDelete = (AnimationCurveViewModel)SelectedRow;

            // Retrieve data required for selecting the next curve after deletion
            List<AnimationCurveViewModel> siblings = curveToDelete.Property.Curves.ToList();
            int oldSelectionIndex = siblings.IndexOf(curveToDelete);
            siblings.Remove(curveToDelete);

            await ModelAction.Execute(_projectContext, session =>
            {
                _modelElementService.DeleteElements(session, _projectContext, new IWidget[] { curveToDelete.Curve });
            }, ExecutionMode.Asynchronous);

            await _dispatcher.InvokeAsync(() =>
            {
                // Select a curve after deletion
                SelectNextCurve(siblings, oldSelectionIndex);
            });
        }

        /// <summary>
        /// Copies the selected animation curve in a write command
        /// </summary>
        private void CopySelectedCurve()
        {
            AnimationCurveViewModel curveToCopy = (AnimationCurveViewModel)SelectedRow;
            _copyPasteService.Copy(_projectContext, curveToCopy.Curve);
        }

        /// <summary>
        /// Pastes the selected copied elements in a write command
        /// </summary>
        private async void PasteSelectedCurve()
        {
            try
            {
                PasteContext context = new PasteContext
                {
                    TargetElement = WidgetAnimationContainer,
                    ProjectContext = _projectContext,
                };

                IModelElement result = await _copyPasteService.Paste(context);

                SelectCurve(result as IWidget);
            }
            catch (PasteSelfReferencingElementException)
            {
                ErrorPastingElementCallback();
            }
        }

        /// <summary>
        /// Displays an error dialog when an error occours when trying to paste an element
        /// </summary>
        private void ErrorPastingElementCallback()
        {
            _dispatcher.InvokeAsync(
                () => DialogUtils.ShowOkDialog(
                Resources.CopyPaste_SelfReferencingLink_Title,
                Resources.CopyPaste_SelfReferencingLink_Text,
                string.Empty,
                MessageType.Error,
                _windowManager));
        }

        /// <summary>
        /// Activated renaming for the given curve
        /// </summary>
        /// <param name="mode">The rename mode</param>
        private void ActivateRenameCurve(RenameMode mode)
        {
            AnimationCurveViewModel selectedCurve = (AnimationCurveViewModel)SelectedRow;
            selectedCurve.RenameMode = mode;
        }

        /// <summary>
        /// Activates renaming for the <paramref name="curve"/>.
        /// </summary>
        /// <param name="curve">Curve upon which the renaming is scheduled</param>
        public void ActivateRenameCurve(IWidget curve)
        {
            _dispatcher.InvokeAsync(() =>
            {
                AnimationCurveViewModel curveViewModel = GetRowToSelect(curve);
                curveViewModel.RenameMode = RenameMode.Rename;
            });
        }

        /// <summary>
        /// Selects the next curve and focus it.
        /// </summary>
        /// <param name="siblings">The remaining curves</param>
        /// <param name="oldSelectionIndex">The previously selected index</param>
        private void SelectNextCurve(IList<AnimationCurveViewModel> siblings, int oldSelectionIndex)
        {
            if (siblings.Count == 0)
            {
                _publishSelectionAction(ModelSelection.FromParts(WidgetAnimationContainer));
                return;
            }

            // Index equals the AnimationCurve after the deleted one. Unless there is no "after" AnimationCurve (oldSelectionIndex == siblings.Count).
            if (oldSelectionIndex == siblings.Count)
            {
                oldSelectionIndex--;
            }

            var curve = siblings[oldSelectionIndex];
            SelectedRow = curve;
            curve.FocusTrigger.RequestFocus();
        }

        #endregion

        #region External selection

        /// <summary>
        /// Selects curve for <paramref name="targetProperty"/> in animated property.
        /// </summary>
        /// <param name="targetContainer">Targeted container</param>
        /// <param name="targetProperty">Targeted property</param>
        public void SelectWidgetProperty(IPropertyContainer targetContainer, IWidgetPropertyHandle targetProperty)
        {
            _dispatcher.InvokeAsync(() =>
            {
                SelectedRow = GetRowToSelect(targetContainer, targetProperty);
            });
        }

        /// <summary>
        /// Selects the next animation curve (or widget) for the <paramref name="curve"/>.
        /// </summary>
        /// <param name="curve">The widget which has already been modified/added/removed</param>
        public void SelectCurve(IWidget curve)
        {
            _dispatcher.InvokeAsync(() =>
            {
                SelectedRow = GetRowToSelect(curve);
            });
        }

        /// <summary>
        /// Sets the provided curve anywhere in the tree as selected item.
        /// This method is used, when the selected model in the studio changed to update the animation editor state.
        /// </summary>
        /// <param name="curve">Curve which needs to be selected</param>
        public void UpdateSelectionForWidget(IPropertyContainer curve)
        {
            AnimationCurveViewModel row = GetRowToSelect(curve);
            if (UpdateSelectedRow(row))
            {
                RaiseSelectedRowCommandsCanExecuteChanged();
            }
        }

        /// <summary>
        /// Sets the provided targetLink anywhere in the tree as selected item.
        /// This method is used, when the selected model in the studio changed to update the animation editor state.
        /// </summary>
        /// <param name="targetContainer">Target container</param>
        /// <param name="targetProperty">Target property</param>
        public void UpdateSelectionForProperty(IPropertyContainer targetContainer, IWidgetPropertyHandle targetProperty)
        {
            AnimationTreeGridRowViewModel row = GetRowToSelect(targetContainer, targetProperty);
            if (UpdateSelectedRow(row))
            {
                RaiseSelectedRowCommandsCanExecuteChanged();
            }
        }

        private bool UpdateSelectedRow(AnimationTreeGridRowViewModel newValue)
        {
            return SetProperty(ref _selectedRow, newValue, nameof(SelectedRow));
        }

        /// <summary>
        /// Re-queries the commands whose "can execute" depends on the selected row.
        /// </summary>
        private void RaiseSelectedRowCommandsCanExecuteChanged()
        {
            DelegateCommandExtensions.RaiseCanExecuteChanged(DeleteCommand, CopyCommand, PasteCommand, ActivateGlobalRenameCommand, ActivateRenameCommand);
        }

        /// <summary>
        /// Gets the row which is related to <paramref name="curve"/>, or null, if curve could not be found in the context
        /// </summary>
        /// <param name="curve">The curve to reference</param>
        private AnimationCurveViewModel GetRowToSelect(IPropertyContainer curve)
        {
            return curve == null ? null : Contexts
                .SelectMany(ctx => ctx.AnimatedProperties?.SelectMany(p => p.Curves) ?? Enumerable.Empty<AnimationCurveViewModel>())
                .FirstOrDefault(curveViewModel => Equals(curve, curveViewModel.Curve));
        }

        /// <summary>
        /// Gets the row which is related to <paramref name="targetProperty"/>, or null, if target property could not be found in the context
        /// </summary>
        /// <param name="targetContainer">The target container</param>
        /// <param name="targetProperty">The target property</param>
        private AnimationTreeGridRowViewModel GetRowToSelect(IPropertyContainer targetContainer, IWidgetPropertyHandle targetProperty)
        {
            PropertyLinkModelValue targetLink = new PropertyLinkModelValue(targetContainer, targetProperty);
            return Contexts
                .SelectMany(ctx => ctx.AnimatedProperties)
                .FirstOrDefault(prop => Equals(prop.AnimationTarget, targetLink));
        }

        /// <summary>
        /// Gets the selection from the selected tree row.
        /// </summary>
        /// <param name="selectedRow">The selected tree item</param>
        /// <returns>Selection for the selected item</returns>
        private static ModelSelection GetModelSelectionFromRow(AnimationTreeGridRowViewModel selectedRow)
        {
            return selectedRow?.GetSelection() ?? ModelSelection.Empty;
        }

        #endregion
    }
}
