/*
 * Binds a navigation tree view model to the model, turning its commands into model operations and
 * keeping its selected node matched to a model element. InitProjectTree or InitOutlineTree
 * installs a root node and then creates the commands, most of which read tree.SelectedNode only
 * when they run. Creating, pasting, dropping and converting elements change the model through
 * ModelAction.Execute or a service, then pass the resulting element to SetSelectedElement.
 * SetSelectedElement either selects the matching node at once or stores the element in
 * tree.ElementToSelect until OnTreeNodeCreated sees a node for it. Renaming, copying, dragging,
 * dropping and opening editors are handed to the injected controllers and services.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Jaldanex.Guide.Studio.Behavior;
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Misc;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Service;
using Jaldanex.Guide.Studio.Model.Actions.State;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Tools;
using Jaldanex.Guide.Studio.Tools.DnD;
using Jaldanex.Guide.Studio.TypeSystem;
using Jaldanex.Guide.Studio.UiLibrary;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.Tools;
using Jaldanex.Guide.Utilities;
using Prism.Commands;
using DragEventArgs = Jaldanex.Guide.Studio.Behavior.DragEventArgs;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    /// <summary>
    /// Registered with MEF under the INavigationTreeController contract, so consumers receive it
    /// through that interface rather than the concrete type.
    /// </summary>
    [Export(typeof (INavigationTreeController))]
    [SuppressMessage("ReSharper", "StyleCop.SA1600")]
    internal class NavigationTreeController : INavigationTreeController
    {
        private readonly IModelElementService _modelElementService;
        private readonly IWidgetService _widgetService;
        private readonly IStateService _stateService;
        private readonly ICopyPasteService _copyPasteService;
        private readonly IDragDropController _dragDropController;
        private readonly IModelElementDropController _modelElementDropController;
        private readonly IEditorController _editorController;
        private readonly INavigationController _navigationController;
        private readonly IRenameController _renameController;
        private readonly IDispatcher _dispatcher;
        private readonly IWindowManager _windowManager;
        /// <summary>
        /// Re-entrancy guard for SetSelectedElement. It is true while one selection update is
        /// running on this controller, and any call that arrives meanwhile returns null instead of
        /// starting a second search and select.
        /// </summary>
        private bool _updatingSetSelectedElement;

        /// <summary>
        /// MEF supplies every dependency through this constructor; each is kept in a readonly field
        /// for the life of the controller.
        /// </summary>
        [ImportingConstructor]
        public NavigationTreeController(IWidgetService widgetService, 
            IStateService stateService,
            IModelElementService modelElementService,
            ICopyPasteService copyPasteService,
            IDragDropController dragDropController,
            IModelElementDropController modelElementDropController,
            IEditorController editorController,
            INavigationController navigationController,
            IRenameController renameController,
            IDispatcher dispatcher,
            IWindowManager windowManager)
        {
            _stateService = stateService;
            _widgetService = widgetService;
            _stateService = stateService;
            _modelElementService = modelElementService;
            _copyPasteService = copyPasteService;
            _dragDropController = dragDropController;
            _modelElementDropController = modelElementDropController;
            _editorController = editorController;
            _navigationController = navigationController;
            _renameController = renameController;
            _dispatcher = dispatcher;
            _windowManager = windowManager;
        }

        /// <summary>
        /// The project root node is used exactly as the builder returns it. It is installed before
        /// the commands are created, so the new commands work against the new tree.
        /// </summary>
        public void InitProjectTree(IProject root, INavigationTreeBuilder builder)
        {
            Precondition.IsNotNull(root, nameof(root));
            Precondition.IsNotNull(builder, nameof(builder));

            InitTreeNode(builder.Tree, CreateProjectRootNode(root, builder));
            InitCommands(builder.Tree, builder.Workbench);
        }

        /// <summary>
        /// Unlike the project tree, only the builder is checked here; root goes straight to
        /// builder.BuildTreeNode.
        /// </summary>
        public void InitOutlineTree(IModelElement root, INavigationTreeBuilder builder)
        {
            Precondition.IsNotNull(builder, nameof(builder));

            InitTreeNode(builder.Tree, CreateOutlineRootNode(root, builder));
            InitCommands(builder.Tree, builder.Workbench);
        }

        /// <summary>
        /// Every lambda captures tree and workbench and reads tree.SelectedNode when it runs, not
        /// when it is created. Each command therefore acts on whatever node is selected at that
        /// moment, and calling this again replaces all of the previous command instances.
        /// </summary>
        private void InitCommands(NavigationTreeViewModel tree, IWorkbenchViewModel workbench)
        {
            tree.OpenCommand =
                new DelegateCommand(() => OpenEditor(tree.SelectedNode, workbench),
                                    () => CanOpenEditor(tree.SelectedNode, workbench));
            tree.DeleteCommand = new DelegateCommand(() => DeleteNode(tree.SelectedNode, workbench),
                                                     () => CanDeleteNode(tree.SelectedNode));
            tree.ActivateRenameCommand =
                new DelegateCommand(() => ActivateRenameNode(tree.SelectedNode, RenameMode.Local),
                                    () => CanActivateRenameNode(tree.SelectedNode));
            tree.ActivateGlobalRenameCommand =
                new DelegateCommand(() => ActivateRenameNode(tree.SelectedNode, RenameMode.Global),
                                    () => CanActivateRenameNode(tree.SelectedNode));
            tree.CopyCommand = new DelegateCommand(() => CopyNode(tree.SelectedNode, workbench),
                                                   () => CanCopyNode(tree.SelectedNode, workbench));
            tree.PasteCommand = new DelegateCommand(() => PasteNode(tree, workbench),
                                                    () => CanPasteNode(tree.SelectedNode, workbench));
            tree.DragCommand = new DelegateCommand<DragEventArgs>(OnDrag, CanDrag);
            // ProjectContext is read from the workbench on each drop or can-drop query, so a
            // context swapped later on the workbench is still used.
            tree.DropCommand =
                new DelegateCommand<DropEventArgs>(args => OnDrop(tree, workbench.ProjectContext, args),
                                                   args => CanDrop(workbench.ProjectContext, args));
            tree.ExpandCommand = new DelegateCommand<INavigationTreeNodeViewModel>(ExpandNode);
            tree.SelectCommand =
                new DelegateCommand<object>(viewModel => OnSelectNode(tree, viewModel));
            // The returned task is discarded by the command, so the new else transition is seen
            // only through the selection that ConvertToElseTransitionInternal sets.
            tree.ConvertToElseTransitionCommand =
                new DelegateCommand(() => ConvertToElseTransitionAsync(tree, workbench.ProjectContext, tree.SelectedNode),
                                    () => CanConvertToElseTransition(tree.SelectedNode));
            // The command parameter is cast with as, so any parameter that is not an
            // IWidgetTemplate reaches JumpToOriginTemplate as null and selects the
            // template-instance lookup path.
            tree.JumpToOriginTemplateCommand =
                new DelegateCommand<object>(template => JumpToOriginTemplate(tree.SelectedNode, workbench, template as IWidgetTemplate),
                                            template => CanJumpToOriginTemplate(tree.SelectedNode, workbench));
        }

        private INavigationTreeNodeViewModel CreateProjectRootNode(IModelElement root, INavigationTreeBuilder builder)
        {
            return builder.BuildTreeNode(root);
        }

        /// <summary>
        /// Wraps the real root in a parentless node whose child factory yields only that root. The
        /// element's own node is then the single visible top entry, already expanded, instead of
        /// serving as the hidden tree root.
        /// </summary>
        private INavigationTreeNodeViewModel CreateOutlineRootNode(IModelElement root, INavigationTreeBuilder builder)
        {
            INavigationTreeNodeViewModel rootNode = builder.BuildTreeNode(root);
            rootNode.IsExpanded = true;

            return new NavigationTreeNodeViewModel(parent => new[] {rootNode}, null);
        }

        /// <summary>
        /// The parent link is set on the new node first. Any previous root is disposed before it is
        /// replaced, so a second call, for example a second InitProjectTree on the same tree,
        /// releases the old node hierarchy.
        /// </summary>
        private void InitTreeNode(NavigationTreeViewModel tree, INavigationTreeNodeViewModel rootNode)
        {
            rootNode.Parent = tree;
            tree.RootNode?.Dispose();
            tree.RootNode = rootNode;
        }

        /// <summary>
        /// The state machine is created in the project's root namespace. Its node is selected and
        /// put into local rename mode, and only after that is an editor requested for it.
        /// </summary>
        [SuppressMessage("ReSharper", "StyleCop.SA1600")]
        public Task<IStateMachine> CreateStateMachineAsync(NavigationTreeViewModel tree,
                                                 IWorkbenchViewModel workbench,
                                                 IType type)
        {
            return CreateElementAsync(tree,
                                      workbench.ProjectContext,
                                      (session, nameSpace) => _stateService.CreateStateMachine(session,
                                                                                               workbench.ProjectContext,
                                                                                               nameSpace,
                                                                                               type),
                                      stateMachine => { _editorController.RequestEditor(workbench, stateMachine); });
        }

        [SuppressMessage("ReSharper", "StyleCop.SA1600")]
        public Task<IDynamicStateMachine> CreateDynamicStateMachineAsync(NavigationTreeViewModel tree,
                                                                         IWorkbenchViewModel workbench,
                                                                         IType type)
        {
            return CreateElementAsync(tree,
                                      workbench.ProjectContext,
                                      (session, nameSpace) =>
                                          _stateService.CreateDynamicStateMachine(session,
                                                                                  workbench.ProjectContext,
                                                                                  nameSpace,
                                                                                  type),
                                      stateMachine => { _editorController.RequestEditor(workbench, stateMachine); });
        }

        [SuppressMessage("ReSharper", "StyleCop.SA1600")]
        public Task<IWidgetTemplate> CreateWidgetTemplateAsync(NavigationTreeViewModel tree,
                                                               IWorkbenchViewModel workbench,
                                                               IWidgetTemplate template)
        {         
            // A null template returns an already completed task with a null result, without
            // running any model action or opening an editor.
            if (template == null)
            {
                return Task.FromResult<IWidgetTemplate>(null);
            }

            return CreateElementAsync(tree,
                                      workbench.ProjectContext,
                                      (session, nameSpace) => _widgetService.CreateTemplateTemplate(session,
                                          workbench.ProjectContext,
                                          nameSpace,
                                          template),
                                      newTemplate => { _editorController.RequestEditor(workbench, newTemplate); });
        }

        /// <summary>
        /// Same flow as the template overload above, but builds the new template from a template
        /// type rather than from an existing template.
        /// </summary>
        [SuppressMessage("ReSharper", "StyleCop.SA1600")]
        public Task<IWidgetTemplate> CreateWidgetTemplateAsync(NavigationTreeViewModel tree,
                                                               IWorkbenchViewModel workbench,
                                                               ITemplateType templateType)
        {
            return CreateElementAsync(tree,
                                      workbench.ProjectContext,
                                      (session, nameSpace) => _widgetService.CreateTemplate(session,
                                          workbench.ProjectContext,
                                          nameSpace,
                                          templateType),
                                      newTemplate => { _editorController.RequestEditor(workbench, newTemplate); });
        }

        /// <summary>
        /// Shared create flow. It resolves the root namespace, runs createFunc inside a model write
        /// session and awaits the new element. It then selects the element with rename enabled, and
        /// only after that runs the optional follow-up action such as opening an editor.
        /// </summary>
        private async Task<T> CreateElementAsync<T>(NavigationTreeViewModel tree,
                                                    IProjectContext projectContext,
                                                    Func<IWriteSession, INamespace, T> createFunc,
                                                    Action<T> postCreationAction = null)
            where T : IModelElement
        {
            INamespace rootNamespace = projectContext.Project.RootNamespace;
            T modelElement = await ModelAction.Execute(projectContext, session => createFunc(session, rootNamespace));

            // Selection and rename happen before postCreationAction, so the node is already in
            // rename mode when the editor is requested.
            EditNode(tree, modelElement);

            postCreationAction?.Invoke(modelElement);

            return modelElement;
        }

        private void EditNode(NavigationTreeViewModel tree, IModelElement element)
        {
            // If no node exists yet for the new element, SetSelectedElement returns null and parks
            // the element in tree.ElementToSelect. OnTreeNodeCreated later selects that node but
            // does not switch it into rename mode.
            INavigationTreeNodeViewModel node = SetSelectedElement(tree, element);
            if (node != null)
            {
                node.RenameMode = RenameMode.Local;
            }
        }

        [SuppressMessage("ReSharper", "StyleCop.SA1600")]
        internal void OpenEditor(INavigationTreeNodeViewModel node, IWorkbenchViewModel workbench)
        {
            Precondition.IsNotNull(node, nameof(node));
            // Opens or activates the editor for the node's element; whether the element is
            // editable is decided by CanOpenEditor, not here.
            _editorController.RequestEditor(workbench, node.Element);
        }

        [SuppressMessage("ReSharper", "StyleCop.SA1600")]
        internal bool CanOpenEditor(INavigationTreeNodeViewModel node, IWorkbenchViewModel workbench)
        {
            if (node == null)
            {
                return false;
            }

            IModelElement element = node.Element;
            if (element == null)
            {
                return false;
            }
            return _editorController.CanEdit(workbench, element);
        }

        [SuppressMessage("ReSharper", "StyleCop.SA1600")]
        internal async void DeleteNode(INavigationTreeNodeViewModel node, IWorkbenchViewModel workbenchViewModel)
        {
            Precondition.IsNotNull(node, nameof(node));
            Precondition.IsNotNull(workbenchViewModel, nameof(workbenchViewModel));

            await ModelAction.Execute(workbenchViewModel.ProjectContext,
                                      session =>
                                      _modelElementService.DeleteElements(session,
                                                                          workbenchViewModel.ProjectContext,
                                                                          node.Element),
                                      ExecutionMode.Async);
        }

        [SuppressMessage("ReSharper", "StyleCop.SA1600")]
        internal bool CanDeleteNode(INavigationTreeNodeViewModel node)
        {
            if (node == null)
            {
                return false;
            }

            IModelElement element = node.Element;
            if (element == null)
            {
                return false;
            }
            
            var widget = element as IWidget;
            if (widget == null)
            {
                return true;
            }

            // Example: a button inside a panel widget passes this check, while the top widget of a
            // template, whose parent is not an IWidget, is rejected.
            var parentWidget = widget.Parent as IWidget;
            if (parentWidget == null)
            {
                return false;
            }

            return true;
        }

        [SuppressMessage("ReSharper", "StyleCop.SA1600")]
        internal void ActivateRenameNode(INavigationTreeNodeViewModel node, RenameMode mode)
        {
            Precondition.IsNotNull(node, nameof(node));
            // Setting RenameMode on the node is the whole activation. Local and Global differ only
            // in the mode value that is stored on the node.
            node.RenameMode = mode;
        }

        [SuppressMessage("ReSharper", "StyleCop.SA1600")]
        internal bool CanActivateRenameNode(INavigationTreeNodeViewModel node)
        {
            if (node == null)
            {
                return false;
            }
            // Only named model elements can be renamed; this also gives false when node.Element is
            // null.
            return node.Element is INamedModelElement;
        }

        internal bool CanCopyNode(INavigationTreeNodeViewModel node, IWorkbenchViewModel workbenchViewModel)
        {
            if (node == null)
            {
                return false;
            }

            // A busy workbench blocks copying regardless of the element; the same check guards
            // pasting.
            if (workbenchViewModel.IsBusy)
            {
                return false;
            }

            return _copyPasteService.CanCopy(workbenchViewModel.ProjectContext, node.Element);
        }

        private void CopyNode(INavigationTreeNodeViewModel node, IWorkbenchViewModel workbenchViewModel)
        {
            Precondition.IsNotNull(node, nameof(node));

            // Precondition checks only the node; the copy service decides what happens with its
            // element.
            _copyPasteService.Copy(workbenchViewModel.ProjectContext, node.Element);
        }

        internal bool CanPasteNode(INavigationTreeNodeViewModel node, IWorkbenchViewModel workbenchViewModel)
        {
            if (node == null)
            {
                return false;
            }

            if (workbenchViewModel.IsBusy)
            {
                return false;
            }

            // The paste target is the element of the node being checked; the copy service decides
            // whether the clipboard content fits under it.
            var pasteContext = new PasteContext {TargetElement = node.Element, ProjectContext = workbenchViewModel.ProjectContext};

            return _copyPasteService.CanPaste(pasteContext);
        }

        /// <summary>
        /// Reads the selection again when the command runs, pastes under the selected node's
        /// element, then selects the pasted element. That may leave a pending selection if its node
        /// is not built yet.
        /// </summary>
        private async void PasteNode(NavigationTreeViewModel tree, IWorkbenchViewModel workbenchViewModel)
        {
            Precondition.IsNotNull(tree, nameof(tree));

            try
            {
                INavigationTreeNodeViewModel selectedNode = tree.SelectedNode;
                var pasteContext = new PasteContext
                {
                    TargetElement = selectedNode.Element,
                    ProjectContext = workbenchViewModel.ProjectContext
                };
                IModelElement pastedElement = await _copyPasteService.Paste(pasteContext);
                SetSelectedElement(tree, pastedElement);
            }
            catch (PasteSelfReferencingElementException)
            {
                ErrorPastingElementCallback();
            }
        }

        /// <summary>
        /// With an explicit template, it jumps straight to it. Otherwise it finds the template
        /// instance that contains the node's element and jumps to that instance's template, doing
        /// nothing when there is no instance or no template.
        /// </summary>
        private void JumpToOriginTemplate(INavigationTreeNodeViewModel node, IWorkbenchViewModel workbenchViewModel,
            IWidgetTemplate template)
        {
            Precondition.IsNotNull(node, nameof(node));

            if (template == null)
            {
                IWidgetTemplateInstance templateInstance = WidgetInstanceFinder.GetTemplateInstance(node.Element);

                if (templateInstance?.Template != null)
                {
                    _navigationController.JumpTo(templateInstance.Template, workbenchViewModel);
                }
            }
            else
            {
                _navigationController.JumpTo(template, workbenchViewModel);
            }
        }

        /// <summary>
        /// The can-execute result depends only on the node having an element; the template lookup
        /// is left to execution time.
        /// </summary>
        internal bool CanJumpToOriginTemplate(INavigationTreeNodeViewModel node, IWorkbenchViewModel workbenchViewModel)
        {
            IModelElement element = node?.Element;
            if (element == null)
            {
                return false;
            }

            return true;
        }

        //DialogCallback for trying to paste an element into one of its own children
        //Will notify the user, that can not be done and abort paste operation
        private void ErrorPastingElementCallback()
        {
            // The dialog is queued on the dispatcher and not awaited, so PasteNode finishes before
            // the warning appears.
            _dispatcher.InvokeAsync(
                () =>
                {
                    DialogUtils.ShowOkDialog(Resources.CopyPaste_SelfReferencingLink_Title,
                                             Resources.CopyPaste_SelfReferencingLink_Text,
                                             string.Empty,
                                             MessageType.Warning,
                                             _windowManager);
                });
        }
        
        /// <summary>
        /// Only choice transitions can be converted; any other element gives a completed task with
        /// a null result.
        /// </summary>
        internal Task<IDefaultTransition> ConvertToElseTransitionAsync(NavigationTreeViewModel tree,
            IProjectContext projectContext, INavigationTreeNodeViewModel node)
        {
            Precondition.IsNotNull(node, nameof(node));

            if (!(node.Element is IChoiceTransition choiceTransition))
            {
                return Task.FromResult<IDefaultTransition>(null);
            }

            // Casting to dynamic lets the runtime pick TTag from the object's concrete
            // IChoiceTransition<TTag> implementation. The generic method below can then be called
            // when only the non-generic interface is known, but the call binds only if that type
            // argument meets the IStateTag and new() constraints.
            dynamic transition = choiceTransition;

            return ConvertToElseTransitionInternal(tree, projectContext, transition);
        }

        /// <summary>
        /// Replaces the choice transition with an else transition inside a model write session,
        /// then selects the new transition in the tree.
        /// </summary>
        private async Task<IDefaultTransition> ConvertToElseTransitionInternal<TTag>(NavigationTreeViewModel tree,
            IProjectContext projectContext, IChoiceTransition<TTag> choiceTransition) where TTag : IStateTag, new()
        {
            IDefaultTransition<TTag> newElseTransition = await ModelAction.Execute(projectContext,
                session => _stateService.ConvertToElseTransition(session, projectContext, choiceTransition));
            
            SetSelectedElement(tree, newElseTransition);

            return newElseTransition;
        }

        [SuppressMessage("ReSharper", "StyleCop.SA1600")]
        internal bool CanConvertToElseTransition(INavigationTreeNodeViewModel node)
        {
            var transition = node?.Element as IChoiceTransition;
            var choiceState = transition?.Parent as IChoiceState;
            if (choiceState == null)
            {
                return false;
            }

            return choiceState.ElseTransition == null;
        }

        /// <summary>
        /// Renames only when the node's header is a NamedModelElementViewModel and its element is
        /// an INamedModelElement. In any other case it returns without calling the rename
        /// controller.
        /// </summary>
        public void RenameElement(IProjectContext projectContext, INavigationTreeNodeViewModel node, string name,
                                  RenameMode renameMode)
        {
            Precondition.IsNotNull(projectContext, nameof(projectContext));
            Precondition.IsNotNull(node, nameof(node));

            var namedElementViewModel = node.Header as NamedModelElementViewModel;
            if (namedElementViewModel == null)
            {
                return;
            }
            var modelElement = node.Element as INamedModelElement;
            if (modelElement == null)
            {
                return;
            }

            // Gathers the elements that count as siblings of the renamed element, which the rename
            // controller receives together with the new name.
            IEnumerable<INamedModelElement> siblings = GetNamedModelElements(projectContext, modelElement);

            // Revert resets the header's editable name to the element's current name, dropping the
            // typed text.
            void OnRevert()
            {
                namedElementViewModel.Name = namedElementViewModel.Element.Name;
            }

            // On invalid input the node goes back into the same rename mode so the user can edit
            // the name again.
            void OnInvalidInput()
            {
                ActivateRenameNode(node, renameMode);
            }

            _renameController.RenameAsync(projectContext, siblings, modelElement, modelElement, name, renameMode,
                                          OnRevert, OnInvalidInput);
        }

        /// <summary>
        /// Checks in a fixed order: widget, then state machine, then state. An element matching
        /// more than one of these is handled by the first check. Elements of any other kind get an
        /// empty sibling set.
        /// </summary>
        private IEnumerable<INamedModelElement> GetNamedModelElements(IProjectContext projectContext,
                                                                      INamedModelElement modelElement)
        {
            var widget = modelElement as IWidget;
            if (widget != null)
            {
                return GetWidgetSiblings(widget);
            }
            if (modelElement is IStateMachine)
            {
                // State machines are compared only with those directly in the project's root
                // namespace.
                return projectContext.Project.RootNamespace.StateMachines;
            }
            var state = modelElement as IState;
            if (state != null)
            {
                return GetStateSiblings(state);
            }
            return Enumerable.Empty<INamedModelElement>();
        }

        private IEnumerable<INamedModelElement> GetStateSiblings(IState state)
        {
            // States are listed from their parent state container; a state whose parent is not an
            // IStateBase gets an empty set.
            var stateBase = state.Parent as IStateBase;
            if (stateBase != null)
            {
                return StateOperations.GetStates(stateBase).OfType<INamedModelElement>();
            }
            return Enumerable.Empty<INamedModelElement>();
        }

        private IEnumerable<INamedModelElement> GetWidgetSiblings(INamedModelElement namedModelElement)
        {
            // Widget siblings are the children of the parent widget, so a widget with no widget
            // parent gets an empty set.
            var widget = namedModelElement.Parent as IWidget;
            if (widget != null)
            {
                IEnumerable<INamedModelElement> widgetSiblings = widget.GetChildren();
                return widgetSiblings;
            }
            return Enumerable.Empty<INamedModelElement>();
        }

        #region DragDrop

        /// <summary>
        /// Only a non-root widget node that is not being renamed can be dragged, which keeps text
        /// editing in a rename box from starting a drag.
        /// </summary>
        private bool CanDrag(DragEventArgs args)
        {
            Precondition.IsNotNull(args, nameof(args));

            var node = args.DragItem as INavigationTreeNodeViewModel;
            if (node == null)
            {
                return false;
            }

            if (node.RenameMode != RenameMode.Off)
            {
                return false;
            }

            var widget = node.Element as IWidget;

            if (widget == null)
            {
                return false;
            }

            if (widget.IsRootWidget())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The direct cast relies on CanDrag having accepted the item. The data object carries the
        /// drag source tag, the node and its element, and only a move is offered.
        /// </summary>
        private void OnDrag(DragEventArgs args)
        {
            Precondition.IsNotNull(args, nameof(args));

            var node = (INavigationTreeNodeViewModel) args.DragItem;

            var dataObject = new DataObject();
            dataObject.SetDragSource(Workbench.DragDropExtensions.DragSource.NavigationTree);
            dataObject.SetDragItem(node);
            dataObject.SetModelElement(node.Element);
            _dragDropController.DoDragDrop(args.Source, dataObject, DragDropEffects.Move);
        }

        /// <summary>
        /// Asks the drop controller whether the drop is allowed. The order mode it would actually
        /// use is written back into the event args, which may differ from the requested one.
        /// </summary>
        private bool CanDrop(IProjectContext projectContext, DropEventArgs args)
        {
            Precondition.IsNotNull(args, nameof(args));

            var node = args.DropItem as INavigationTreeNodeViewModel;
            if (node == null)
            {
                return false;
            }

            OrderDropMode requestedMode = GetRequestedOrderMode(args);
            OrderDropMode actualMode;
            bool supported = IsDropSupported(projectContext, node, requestedMode, args.Data, out actualMode);

            SetActualOrderMode(args, actualMode);

            return supported;
        }

        /// <summary>
        /// ActualDropOrder is read from the args only after CanDrop, because the drop controller
        /// sets it while deciding.
        /// </summary>
        private bool IsDropSupported(IProjectContext projectContext,
                                     INavigationTreeNodeViewModel node,
                                     OrderDropMode orderMode,
                                     IDataObject dataObject,
                                     out OrderDropMode actualOrderMode)
        {
            var args = new ModelElementDropEventArgs(projectContext, node.Element, dataObject, orderMode);
            bool supported = _modelElementDropController.CanDrop(args);
            actualOrderMode = args.ActualDropOrder;
            return supported;
        }

        /// <summary>
        /// The drop is executed with the requested order mode, not the adjusted one from CanDrop. A
        /// null result means nothing was dropped and the selection is left as it is.
        /// </summary>
        private async void OnDrop(NavigationTreeViewModel tree, IProjectContext projectContext, DropEventArgs args)
        {
            Precondition.IsNotNull(args, nameof(args));

            var node = args.DropItem as INavigationTreeNodeViewModel;
            if (node == null)
            {
                return;
            }

            OrderDropMode orderMode = GetRequestedOrderMode(args);
            var dropEventArgs = new ModelElementDropEventArgs(projectContext, node.Element, args.Data, orderMode);
            IModelElement droppedElement = await _modelElementDropController.Drop(dropEventArgs);

            if (droppedElement == null)
            {
                return;
            }

            // Focus and selection are changed through the dispatcher after the awaited drop, so
            // the dropped element's node is selected and the tree asked to take focus.
            await _dispatcher.InvokeAsync(() =>
            {
                tree.FocusTrigger.RequestFocus(null);
                SetSelectedElement(tree, droppedElement);
            });
        }

        /// <summary>
        /// Plain drop args carry no order, so they default to dropping into the target; for
        /// example, a drop onto a node without order information becomes Into.
        /// </summary>
        private OrderDropMode GetRequestedOrderMode(DropEventArgs args)
        {
            var orderDropEventArgs = args as OrderDropEventArgs;
            if (orderDropEventArgs != null)
            {
                return orderDropEventArgs.RequestedOrderMode;
            }
            return OrderDropMode.Into;
        }

        /// <summary>
        /// Only OrderDropEventArgs can hold the adjusted mode; other args are left untouched.
        /// </summary>
        private void SetActualOrderMode(DropEventArgs args, OrderDropMode actualOrderMode)
        {
            var orderDropEventArgs = args as OrderDropEventArgs;
            if (orderDropEventArgs != null)
            {
                orderDropEventArgs.OrderMode = actualOrderMode;
            }
        }

        #endregion

        #region Select

        /// <summary>
        /// Completes a pending selection: when a node is built for the element stored in
        /// ElementToSelect, it is selected and the pending element is cleared so later nodes are
        /// not selected too.
        /// </summary>
        public void OnTreeNodeCreated(NavigationTreeViewModel tree, INavigationTreeNodeViewModel node)
        {
            if (Equals(node.Element, tree.ElementToSelect))
            {
                node.IsSelected = true;
                tree.SelectedNode = node;
                tree.ElementToSelect = null;
            }
        }

        /// <summary>
        /// Returns the current node when it already shows the element. Otherwise it searches the
        /// tree under a lock on the tree object. A null element clears the selection and returns
        /// null; an element with no node yet is stored for OnTreeNodeCreated and also returns null.
        /// </summary>
        [SuppressMessage("ReSharper", "StyleCop.SA1600")]
        public INavigationTreeNodeViewModel SetSelectedElement(NavigationTreeViewModel tree, IModelElement elementToSelect)
        {
            if (tree.SelectedNode != null && Equals(tree.SelectedNode.Element, elementToSelect))
            {
                return tree.SelectedNode;
            }

            if (_updatingSetSelectedElement)
            {
                return null;
            }

            // The flag is reset in finally, so an exception during selection does not block later
            // calls.
            _updatingSetSelectedElement = true;
            try
            {
                lock (tree)
                {
                    if (elementToSelect == null)
                    {
                        DeselectNode(tree, deleteNode: true);
                        return null;
                    }
                    INavigationTreeNodeViewModel node = SelectNode(tree, elementToSelect);
                    if (node == null)
                    {
                        tree.ElementToSelect = elementToSelect;
                    }
                    return node;
                }
            }
            finally
            {
                _updatingSetSelectedElement = false;
            }
        }

        /// <summary>
        /// The old selection is cleared only after a node is found, so a failed search leaves the
        /// current selection in place.
        /// </summary>
        private INavigationTreeNodeViewModel SelectNode(NavigationTreeViewModel tree, IModelElement elementToSelect)
        {
            INavigationTreeNodeViewModel node = SearchNodeForElement(tree.RootNode, elementToSelect);
            if (node != null)
            {
                DeselectNode(tree);

                node.IsSelected = true;
                tree.SelectedNode = node;
            }

            return node;
        }

        /// <summary>
        /// Depth-first, pre-order search that returns the first matching node. For a tree root, A,
        /// B where B is A's child, searching for B visits root, then A, then B.
        /// </summary>
        private INavigationTreeNodeViewModel SearchNodeForElement(INavigationTreeNodeViewModel node, IModelElement element)
        {
            if (node == null)
            {
                return null;
            }

            if (Equals(node.Element, element))
            {
                return node;
            }

            foreach (INavigationTreeNodeViewModel child in node.Children)
            {
                INavigationTreeNodeViewModel result = SearchNodeForElement(child, element);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// By default only the IsSelected flag is cleared and SelectedNode is kept, because
        /// SelectNode assigns the new node immediately afterwards. With deleteNode the reference is
        /// cleared too.
        /// </summary>
        private void DeselectNode(NavigationTreeViewModel tree, bool deleteNode = false)
        {
            if (tree.SelectedNode == null)
            {
                return;
            }

            tree.SelectedNode.IsSelected = false;
            if (deleteNode == true)
            {
                tree.SelectedNode = null;
            }
        }

        /// <summary>
        /// Selection events whose parameter is not a tree node are ignored; otherwise the node's
        /// element goes through the normal selection path.
        /// </summary>
        private void OnSelectNode(NavigationTreeViewModel tree, object viewModel)
        {
            var node = viewModel as INavigationTreeNodeViewModel;
            if (node == null)
            {
                return;
            }

            SetSelectedElement(tree, node.Element);
        }

        #endregion

        #region Expand / Collapse

        /// <summary>
        /// A null parameter is ignored; expanding a node does not collapse or change other nodes.
        /// </summary>
        private void ExpandNode(INavigationTreeNodeViewModel node)
        {
            if (node == null)
            {
                return;
            }

            node.IsExpanded = true;
        }
        #endregion

        /// <summary>
        /// Maps the model part to its nearest model element and returns true when the tree
        /// currently has a node for that element.
        /// </summary>
        public bool IsFiltered(NavigationTreeViewModel tree, IModelPart modelPart)
        {
            IModelElement element = modelPart.GetNearest<IModelElement>();
            return SearchNodeForElement(tree.RootNode, element) != null;
        }

        /// <summary>
        /// Forwards directly to the navigation controller with the same arguments.
        /// </summary>
        public void OpenInNew(IModelPart modelPart, string componentBaseId, IWorkbenchViewModel workbench)
        {
            _navigationController.OpenInNew(modelPart, componentBaseId, workbench);
        }
    }
}
