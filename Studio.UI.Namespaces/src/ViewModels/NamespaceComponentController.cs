/*
 * Carries out the namespace tree component's user actions for its view model: context menu setup,
 * selecting, creating, renaming and deleting namespaces, moving model parts into a namespace, and
 * starting a drag. Most methods work on the tree's selected node, and the rename and delete checks
 * allow the action only when a selected node exists and reports IsChildNode. Model changes run
 * through ModelAction.Execute with a session, while moves go to a change-namespace use-case
 * manager built fresh for each call. OnSelectionChanged has to be called after the selection
 * changes so the view model's commands re-evaluate against the new node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using Jaldanex.Guide.Studio.Common;
using Jaldanex.Guide.Studio.Control;
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Core.UseCases;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Tools;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Services;

using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Namespaces.ViewModels
{
    /// <summary>
    /// NonShared means the container builds a new controller for each import.
    /// </summary>
    [Export(typeof(INamespaceComponentController))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class NamespaceComponentController : INamespaceComponentController
    {
        #region Fields

        private readonly IMenuFactory _menuFactory;
        private readonly IRenameController _renameController;
        private readonly IModelElementService _modelElementService;
        private readonly INamespaceService _namespaceService;
        private readonly IUseCaseFactory _useCaseFactory;
        private readonly IDragDropController _dragDropController;
        private readonly IDispatcher _dispatcher;

        #endregion Fields

        #region Constructors

        [ImportingConstructor]
        public NamespaceComponentController(IMenuFactory menuFactory,
            IRenameController renameController,
            IModelElementService modelElementService,
            INamespaceService namespaceService,
            IUseCaseFactory useCaseFactory,
            IDragDropController dragDropController,
            IDispatcher dispatcher)
        {
            _menuFactory = menuFactory;
            _renameController = renameController;
            _modelElementService = modelElementService;
            _namespaceService = namespaceService;
            _useCaseFactory = useCaseFactory;
            _dragDropController = dragDropController;
            _dispatcher = dispatcher;
        }

        #endregion Constructors

        #region INamespaceComponentController Members

        public void Init(NamespaceComponentViewModel viewModel)
        {
            // Builds the menu registered under this key, passing the view model to the factory.
            viewModel.ContextMenu = _menuFactory.CreateMenu("namespace-contextmenu", viewModel);
        }

        public void SetSelectedNamespace(NamespaceComponentViewModel viewModel, INamespace @namespace)
        {
            // search for tree node of new namespace
            NamespaceTreeNodeViewModel namespaceNode = viewModel.Tree.GetTreeNode(@namespace);

            // A namespace with no node in the tree leaves both selection and expansion unchanged.
            if (namespaceNode == null)
            {
                return;
            }

            // The as-cast yields null when the parent is not a namespace node; then nothing is
            // expanded and only the selection is set.
            var parentNode = namespaceNode.Parent as NamespaceTreeNodeViewModel;

            SelectNamespaceNode(viewModel, parentNode, namespaceNode);
        }

        public bool CanRenameNamespace(NamespaceComponentViewModel viewModel)
        {
            return IsChildNodeSelected(viewModel);
        }

        public async Task RenameNamespaceAsync(NamespaceComponentViewModel viewModel, RenameInfo info)
        {
            // ReSharper disable once PossibleNullReferenceException
            NamespaceTreeNodeViewModel selectedNode = viewModel.Tree.SelectedNode;

            if (selectedNode == null)
            {
                return;
            }

            INamespace ns = selectedNode.Namespace;

            // Siblings are the namespaces held by the parent; the root has no parent, so an empty
            // sequence is passed instead.
            IEnumerable<INamespace> siblings = ns.IsRoot() ? Enumerable.Empty<INamespace>() : ns.GetNamespace().Namespaces;
            // The namespace is passed both as the element and as the target; the first callback
            // copies the namespace's current Name back onto the node, and the second sets the
            // node's RenameMode to the requested mode.
            await _renameController.RenameAsync(viewModel.ProjectContext, siblings, ns, ns, info.Name, info.Mode,
                () => { selectedNode.Name = ns.Name; }, () => { selectedNode.RenameMode = info.Mode; });
        }

        public bool CanActivateRename(NamespaceComponentViewModel viewModel)
        {
            return IsChildNodeSelected(viewModel);
        }

        public bool CanActivateGlobalRename(NamespaceComponentViewModel viewModel)
        {
            return IsChildNodeSelected(viewModel);
        }

        private static bool IsChildNodeSelected(NamespaceComponentViewModel viewModel)
        {
            NamespaceTreeNodeViewModel selectedNamespace = viewModel.Tree.SelectedNode;
            // An empty selection or a node whose IsChildNode is false gives false, which blocks
            // rename, global rename and delete.
            return (selectedNamespace != null) && selectedNamespace.IsChildNode;
        }

        public void ActivateRename(NamespaceComponentViewModel viewModel, RenameMode mode)
        {
            NamespaceTreeNodeViewModel selectedNamespace = viewModel.Tree.SelectedNode;

            if (selectedNamespace != null)
            {
                // The mode is stored on the selected node; with nothing selected the call does
                // nothing.
                selectedNamespace.RenameMode = mode;
            }
        }

        public async Task CreateNamespaceAsync(NamespaceComponentViewModel viewModel, NamespaceTreeNodeViewModel parentNode)
        {
            IProjectContext projectContext = viewModel.ProjectContext;
            INamespace parent = parentNode.Namespace;

            // The new namespace is created inside a model session under the parent node's
            // namespace, and the action returns it for the lookup below.
            INamespace newNamespace = await ModelAction.Execute(projectContext, session =>
            {
                return _namespaceService.CreateNamespace(session, projectContext, parent, null);
            });

            // Lookup and selection run through the dispatcher once the model action has completed;
            // if the new node is not among the parent's children by then, the parent is still
            // expanded but nothing is selected or put into rename mode.
            await _dispatcher.InvokeAsync(() =>
            {
                // search for the new node and start rename in it
                NamespaceTreeNodeViewModel namespaceNode = parentNode.Children.FirstOrDefault(c => Equals(c.Namespace, newNamespace));
                SelectNamespaceNode(viewModel, parentNode, namespaceNode);

                if (namespaceNode != null)
                {
                    namespaceNode.RenameMode = RenameMode.RenameDeactivateOnFocusLoss;
                }
            });
        }

        private void SelectNamespaceNode(NamespaceComponentViewModel viewModel,
            NamespaceTreeNodeViewModel parentNode,
            NamespaceTreeNodeViewModel namespaceNode)
        {
            // The parent is expanded before the child is selected; either node may be null and is
            // then skipped.
            if (parentNode != null)
            {
                parentNode.IsExpanded = true;
            }

            if (namespaceNode != null)
            {
                viewModel.Tree.SelectedNode = namespaceNode;
            }
        }

        public bool CanDeleteNamespace(NamespaceComponentViewModel viewModel)
        {
            return IsChildNodeSelected(viewModel);
        }

        public async Task DeleteNamespaceAsync(NamespaceComponentViewModel viewModel)
        {
            IProjectContext projectContext = viewModel.ProjectContext;

            // ReSharper disable once PossibleNullReferenceException
            await ModelAction.Execute(projectContext, session => _modelElementService.DeleteElements(session, projectContext, viewModel.Tree.SelectedNode.Namespace));
        }

        public void OnSelectionChanged(NamespaceComponentViewModel viewModel)
        {
            // check conditions of user action delegate commands.
            DelegateCommandExtensions.RaiseCanExecuteChanged(new ICommand[]
            {
                viewModel.CreateNamespaceCommand,
                viewModel.DeleteNamespaceCommand,
                viewModel.RenameNamespaceCommand,
                viewModel.ActivateGlobalRenameCommand,
                viewModel.ActivateRenameCommand
            });
        }

        public bool CanMoveModelParts(NamespaceComponentViewModel viewModel, NamespaceTreeNodeViewModel targetNode, IEnumerable<IModelPart> modelParts)
        {
            // This manager is built only to ask whether the move can run; MoveModelPartsAsync does
            // not reuse it and builds its own.
            IChangeNamespaceManager mngr = CreateMoveModelPartsManager(viewModel, targetNode, modelParts);
            return mngr.CanRun();
        }

        public async Task<IEnumerable<INamespace>> MoveModelPartsAsync(NamespaceComponentViewModel viewModel, NamespaceTreeNodeViewModel targetNode, IEnumerable<IModelPart> modelParts)
        {
            IChangeNamespaceManager moveModelParts = CreateMoveModelPartsManager(viewModel, targetNode, modelParts);
            await moveModelParts.Run();
            // Of the parts the manager reports as moved, only namespaces are returned and other
            // kinds are filtered out.
            return moveModelParts.MovedModelParts.OfType<INamespace>();
        }

        private IChangeNamespaceManager CreateMoveModelPartsManager(NamespaceComponentViewModel viewModel, NamespaceTreeNodeViewModel targetNode, IEnumerable<IModelPart> modelParts)
        {
            // The parts are copied once, so the manager keeps a fixed list even if the passed
            // sequence changes; a null target node leaves Destination null.
            var parts = modelParts.ToList();
            var moveModelParts = _useCaseFactory.CreateUseCaseManager<IChangeNamespaceManager>(viewModel);
            moveModelParts.ProjectContext = viewModel.ProjectContext;
            moveModelParts.Destination = targetNode?.Namespace;
            moveModelParts.ModelParts = parts;
            return moveModelParts;
        }

        public bool CanDragNamespace(NamespaceComponentViewModel componentViewModel, NamespaceTreeNodeViewModel nodeToDrag)
        {
            // Only child nodes can be dragged, the same rule used for rename and delete.
            return nodeToDrag.IsChildNode;
        }

        public void DragNamespace(NamespaceComponentViewModel viewModel, NamespaceTreeNodeViewModel targetNode, DependencyObject source)
        {
            // The data object carries just the given node's namespace as a one-element model part
            // list and offers only the Move effect.
            var data = new DisposableDataObject();
            data.SetModelParts(new[] {targetNode.Namespace});
            _dragDropController.DoDragDrop(source, data, DragDropEffects.Move);
        }

        #endregion INamespaceComponentController Members
    }
}
