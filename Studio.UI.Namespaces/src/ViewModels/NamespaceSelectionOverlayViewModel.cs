namespace Jaldanex.Guide.Studio.Namespaces.ViewModels
{
    using Jaldanex.Guide.Studio.Model.Elements;
    using Jaldanex.Guide.Ui.Controls.Formatting;
    using Jaldanex.Guide.Ui.Mvvm;
    using Jaldanex.Guide.Ui.Views;
    using Jaldanex.Guide.Utilities;
    using System;
    using System.Windows.Input;

    /// <summary>
    /// The namespace selection overlay view model.
    /// </summary>
    [ViewType(typeof(OverlayDialog))]
    internal class NamespaceSelectionOverlayViewModel : OverlayDialogViewModel
    {
        private readonly Func<INamespace, bool> _canAccept;
        private readonly IProjectContext _projectContext;
        private readonly IWindowManager _windowManager;
        private readonly Prism.Commands.DelegateCommand _acceptCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="NamespaceSelectionOverlayViewModel"/> class.
        /// </summary>
        /// <param name="initializer">The initializer.</param>
        /// <param name="canAccept">The can accept.</param>
        /// <param name="projectContext">The project context.</param>
        /// <param name="windowManager">The window manager.</param>
        /// <param name="dispatcher">The dispatcher.</param>
        public NamespaceSelectionOverlayViewModel(
            INamespaceSelectionOverlayInitializer initializer,
            Func<INamespace, bool> canAccept,
            IProjectContext projectContext,
            IWindowManager windowManager,
            IDispatcher dispatcher)
        {
            Precondition.IsNotNull(initializer, nameof(initializer));
            Precondition.IsNotNull(canAccept, nameof(canAccept));
            Precondition.IsNotNull(projectContext, nameof(projectContext));
            Precondition.IsNotNull(windowManager, nameof(windowManager));
            Precondition.IsNotNull(dispatcher, nameof(dispatcher));

            _canAccept = canAccept;
            _projectContext = projectContext;
            _windowManager = windowManager;

            Tree = new NamespaceTreeViewModel(projectContext, dispatcher);
            Tree.SelectedNodeChanged += OnTreeSelectionChanged;

            _acceptCommand = new Prism.Commands.DelegateCommand(Accept, CanAccept);

            DiscardCommand = new Prism.Commands.DelegateCommand(Discard);

            SelectedNamespace = initializer.GetInitialSelection();

            MoveFromHeader = initializer.GetMoveFromHeader(projectContext);
            MoveFromTooltip = initializer.GetMoveFromTooltip(projectContext);
            UpdateMoveToHeader();
        }

        /// <summary>
        /// Gets the tree.
        /// </summary>
        /// <value>
        /// The tree.
        /// </value>
        public NamespaceTreeViewModel Tree { get; }

        /// <summary>
        /// Gets the selected namespace.
        /// </summary>
        /// <value>
        /// The selected namespace.
        /// </value>
        public INamespace SelectedNamespace
        {
            get => Tree.SelectedNamespace;
            set => Tree.SelectedNamespace = value;
        }

        /// <summary>
        /// Gets the move from header.
        /// </summary>
        /// <value>
        /// The move from header.
        /// </value>
        public FormattedString MoveFromHeader { get; private set; }

        /// <summary>
        /// Gets the move from tooltip.
        /// </summary>
        /// <value>
        /// The move from tooltip.
        /// </value>
        public FormattedString MoveFromTooltip { get; private set; }

        /// <summary>
        /// Gets the move to header.
        /// </summary>
        /// <value>
        /// The move to header.
        /// </value>
        public FormattedString MoveToHeader { get; private set; }

        /// <summary>
        /// Gets the accept command.
        /// </summary>
        public ICommand AcceptCommand => _acceptCommand;

        /// <summary>
        /// Gets the discard command.
        /// </summary>
        public ICommand DiscardCommand { get; }

        private void UpdateMoveToHeader()
        {
            MoveToHeader = new FormattedString().Bold(SelectedNamespace.ToPartName(_projectContext));
            OnPropertyChanged(nameof(MoveToHeader));
        }

        private void OnTreeSelectionChanged(object sender, ValueChangedEventArgs<NamespaceTreeNodeViewModel> e)
        {
            UpdateMoveToHeader();
            _acceptCommand.RaiseCanExecuteChanged();
        }

        private bool CanAccept()
        {
            return SelectedNamespace != null && _canAccept(SelectedNamespace);
        }

        private void Accept()
        {
            SetClosingOverlay();
            _windowManager.SetDialogResultAndCloseWindow(true, this);
        }

        private void Discard()
        {
            SetClosingOverlay();
            _windowManager.SetDialogResultAndCloseWindow(false, this);
        }
    }
}
