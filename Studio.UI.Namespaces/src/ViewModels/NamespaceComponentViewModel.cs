namespace Jaldanex.Guide.Studio.Namespaces.ViewModels
{
    using Jaldanex.Guide.Studio.Behavior;
    using Jaldanex.Guide.Studio.Control;
    using Jaldanex.Guide.Studio.Model.Elements;
    using Jaldanex.Guide.Studio.Mvvm;
    using Jaldanex.Guide.Studio.Workbench;
    using Jaldanex.Guide.Studio.Workbench.Regions;
    using Jaldanex.Guide.Studio.Workbench.Selection;
    using Jaldanex.Guide.Studio.Workbench.ViewModels;
    using Jaldanex.Guide.Ui.Behaviors;
    using Jaldanex.Guide.Utilities;
    using Prism.Commands;
    using System;
    using System.Collections;
    using System.Linq;
    using System.Windows.Input;

    /// <summary>
    /// Defines the NamespaceComponentViewModel.
    /// </summary>
    internal class NamespaceComponentViewModel : DockablePartViewModelBase, IFocusService
    {
        /// <summary>
        /// The component controller.
        /// </summary>
        private readonly INamespaceComponentController _componentController;

        /// <summary>
        /// The selection producer.
        /// </summary>
        private readonly SelectionProducer _selectionProducer;

        /// <summary>
        /// Initializes a new instance of the <see cref="NamespaceComponentViewModel" /> class.
        /// </summary>
        /// <param name="contentId">The content identifier.</param>
        /// <param name="workbench">The workbench.</param>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <param name="componentController">The componentController.</param>
        public NamespaceComponentViewModel(
            WorkbenchPartId contentId,
            IWorkbenchViewModel workbench,
            IDispatcher dispatcher,
            INamespaceComponentController componentController)
            : base(contentId)
        {
            _componentController = componentController;
            ProjectContext = workbench.ProjectContext;

            Title = Resources.Namespace_Component_Title;

            FocusTrigger = new FocusTrigger();

            _selectionProducer = new SelectionProducer(DefaultSelectionSources.NamespacesComponent);
            RegisterService<ISelectionProducer>(_selectionProducer);
            RegisterService<IFocusService>(this);

            Tree = new NamespaceTreeViewModel(ProjectContext, dispatcher);
            Tree.SelectedNode = Tree.RootNodes.FirstOrDefault();
            Tree.SelectedNodeChanged += OnSelectedNodeChanged;

            _componentController.Init(this);

            InitCommands();
        }

        /// <summary>
        /// Gets the create namespace command.
        /// </summary>
        /// <value>
        /// The create namespace command.
        /// </value>
        public ICommand CreateNamespaceCommand { get; private set; }

        /// <summary>
        /// Gets the delete namespace command.
        /// </summary>
        /// <value>
        /// The delete namespace command.
        /// </value>
        public ICommand DeleteNamespaceCommand { get; private set; }

        /// <summary>
        /// Gets the rename namespace command.
        /// </summary>
        /// <value>
        /// The rename namespace command.
        /// </value>
        public ICommand RenameNamespaceCommand { get; private set; }

        /// <summary>
        /// Gets the activate rename command.
        /// </summary>
        /// <value>
        /// The activate rename command.
        /// </value>
        public ICommand ActivateRenameCommand { get; private set; }

        /// <summary>
        /// Gets the activate global rename command.
        /// </summary>
        /// <value>
        /// The activate global rename command.
        /// </value>
        public ICommand ActivateGlobalRenameCommand { get; private set; }

        /// <summary>
        /// Gets the drop command.
        /// </summary>
        /// <value>
        /// The drop command.
        /// </value>
        public ICommand DropCommand { get; private set; }

        /// <summary>
        /// Gets the start drag command.
        /// </summary>
        /// <value>
        /// The start drag command.
        /// </value>
        public ICommand StartDragCommand { get; private set; }

        /// <summary>
        /// Gets or sets the context menu.
        /// </summary>
        /// <value>
        /// The context menu.
        /// </value>
        public IEnumerable ContextMenu { get; set; }

        /// <summary>
        /// Gets the focus trigger.
        /// </summary>
        public FocusTrigger FocusTrigger { get; }

        /// <summary>
        /// Gets the tree.
        /// </summary>
        /// <value>
        /// The tree.
        /// </value>
        public NamespaceTreeViewModel Tree { get; }

        /// <summary>
        /// Gets the projectContext.
        /// </summary>
        /// <value>
        /// The project context.
        /// </value>
        public IProjectContext ProjectContext { get; }

        /// <summary>
        /// Gets the selected namespace.
        /// </summary>
        public INamespace SelectedNamespace => Tree.SelectedNode?.Namespace;

        /// <summary>
        /// Determines whether this instance can rename namespace.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can rename namespace; otherwise, <c>false</c>.
        /// </returns>
        private bool CanRenameNamespace()
        {
            return _componentController.CanRenameNamespace(this);
        }

        /// <summary>
        /// Renames the namespace.
        /// </summary>
        /// <param name="info">The information.</param>
        private async void RenameNamespace(RenameInfo info)
        {
            await _componentController.RenameNamespaceAsync(this, info);
        }

        /// <summary>
        /// Determines whether this instance can activate rename.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can activate rename; otherwise, <c>false</c>.
        /// </returns>
        private bool CanActivateRename()
        {
            return _componentController.CanActivateRename(this);
        }

        /// <summary>
        /// Activates the rename local.
        /// </summary>
        private void ActivateRenameLocal()
        {
            _componentController.ActivateRename(this, RenameMode.Local);
        }

        /// <summary>
        /// Determines whether this instance can activate global rename.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can activate global rename; otherwise, <c>false</c>.
        /// </returns>
        private bool CanActivateGlobalRename()
        {
            return _componentController.CanActivateGlobalRename(this);
        }

        /// <summary>
        /// Activates the rename global.
        /// </summary>
        private void ActivateRenameGlobal()
        {
            _componentController.ActivateRename(this, RenameMode.Global);
        }

        /// <summary>
        /// Creates the namespace.
        /// </summary>
        /// <param name="nodeViewModel">
        /// The node view model.
        /// </param>
        private async void CreateNamespace(NamespaceTreeNodeViewModel nodeViewModel)
        {
            await _componentController.CreateNamespaceAsync(this, nodeViewModel);
        }

        /// <summary>
        /// Determines whether this instance can delete namespace.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can delete namespace; otherwise, <c>false</c>.
        /// </returns>
        private bool CanDeleteNamespace()
        {
            return _componentController.CanDeleteNamespace(this);
        }

        /// <summary>
        /// Deletes the namespace.
        /// </summary>
        private async void DeleteNamespace()
        {
            await _componentController.DeleteNamespaceAsync(this);
        }

        private bool CanDrop(DropEventArgs args)
        {
            var targetNamespace = args.DropItem as NamespaceTreeNodeViewModel;
            var canMove = _componentController.CanMoveModelParts(this, targetNamespace, args.Data.GetModelParts());
            return canMove;
        }

        private async void Drop(DropEventArgs args)
        {
            var targetNamespace = args.DropItem as NamespaceTreeNodeViewModel;

            var movedNamespaces = await _componentController.MoveModelPartsAsync(this, targetNamespace, args.Data.GetModelParts());
            FocusMovedNamespace(movedNamespaces.FirstOrDefault());
        }

        private void FocusMovedNamespace(INamespace movedNamespace)
        {
            if (movedNamespace == null)
            {
                return;
            }

            _componentController.SetSelectedNamespace(this, movedNamespace);
            RequestFocus();
        }

        private bool CanDrag(DragEventArgs args)
        {
            Precondition.IsNotNull(args, nameof(args));

            if (!(args.DragItem is NamespaceTreeNodeViewModel nodeViewModel))
            {
                return false;
            }

            if (nodeViewModel.RenameMode != RenameMode.None)
            {
                return false;
            }

            return _componentController.CanDragNamespace(this, nodeViewModel);
        }

        private void Drag(DragEventArgs args)
        {
            if (args.DragItem is NamespaceTreeNodeViewModel nodeViewModel)
            {
                _componentController.DragNamespace(this, nodeViewModel, args.Source);
            }
        }

        /// <summary>
        /// Initializes the commands.
        /// </summary>
        private void InitCommands()
        {
            RenameNamespaceCommand = new DelegateCommand<RenameInfo>(RenameNamespace, info => CanRenameNamespace());
            ActivateRenameCommand = new DelegateCommand(ActivateRenameLocal, CanActivateRename);
            ActivateGlobalRenameCommand = new DelegateCommand(ActivateRenameGlobal, CanActivateGlobalRename);

            CreateNamespaceCommand = new DelegateCommand<NamespaceTreeNodeViewModel>(CreateNamespace);
            DeleteNamespaceCommand = new DelegateCommand(DeleteNamespace, CanDeleteNamespace);

            DropCommand = new DelegateCommand<DropEventArgs>(Drop, CanDrop);
            StartDragCommand = new DelegateCommand<DragEventArgs>(Drag, CanDrag);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to
        /// release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            Tree.SelectedNodeChanged -= OnSelectedNodeChanged;
            Tree.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when [selected node changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OnSelectedNodeChanged(object sender, ValueChangedEventArgs<NamespaceTreeNodeViewModel> e)
        {
            var newValue = Tree.SelectedNode;

            _selectionProducer.Selection = newValue == null ? ModelSelection.Empty : ModelSelection.FromParts(newValue.Namespace);

            _componentController.OnSelectionChanged(this);
        }

        /// <summary>
        /// Requests focus for the active <see cref="NamespaceTreeNodeViewModel"/> in the tree.
        /// </summary>
        public void RequestFocus()
        {
            var selectedNode = Tree.SelectedNode;
            if (selectedNode == null)
            {
                FocusTrigger.RequestFocus();
            }
            else
            {
                selectedNode.FocusTrigger.RequestFocus();
            }
        }
    }
}
