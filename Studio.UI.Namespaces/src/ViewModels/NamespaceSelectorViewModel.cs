using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Jaldanex.Guide.Studio.Namespaces.ViewModels
{
    /// <summary>
    /// Viewmodel for the namespace selector. Handles selecting namespaces from the tree and the <see cref="NamespaceFilter"/> overlay.
    /// </summary>
    public class NamespaceSelectorViewModel : ViewModel, IDisposable
    {
        private readonly ObservableCollection<IMenuItemViewModel> _filterTypes;

        private IEnumerable<NamespaceTreeNodeViewModel> _selectedPath;

        private bool _isOpen;

        private bool _showNamespace;

        private NamespaceFilter _currentNamespaceFilter;
        private bool _isNotAllNamespaces;

        /// <summary>
        /// Event raised when the namespace filter is changed.
        /// </summary>
        public event EventHandler<EventArgs> NamespaceFilterChanged;

        /// <summary>
        /// Event raised when the selected namespace changes.
        /// </summary>
        public event EventHandler<EventArgs> SelectedNamespaceChanged;

        /// <summary>
        /// Gets the selected namespace.
        /// </summary>
        public INamespace SelectedNamespace
        {
            get => Tree.SelectedNamespace;
            set => Tree.SelectedNamespace = value;
        }

        /// <summary>
        /// Gets the tree.
        /// </summary>
        public NamespaceTreeViewModel Tree { get; }

        /// <summary>
        /// Gets the selected path.
        /// </summary>
        public IEnumerable<NamespaceTreeNodeViewModel> SelectedPath
        {
            get => _selectedPath;
            private set => SetProperty(ref _selectedPath, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is open.
        /// </summary>
        /// <value><c>true</c> if this instance is open; otherwise, <c>false</c>.</value>
        public bool IsOpen
        {
            get => _isOpen;
            set => SetProperty(ref _isOpen, value);
        }

        /// <summary>
        /// Gets or sets the current namespace filter.
        /// </summary>
        public NamespaceFilter CurrentNamespaceFilter
        {
            get => _currentNamespaceFilter;
            set
            {
                SetProperty(ref _currentNamespaceFilter, value);
                ShowNamespace = _currentNamespaceFilter != NamespaceFilter.AllNameSpaces;
                IsNotAllNamespaces = CurrentNamespaceFilter != NamespaceFilter.AllNameSpaces;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show namespace.
        /// </summary>
        public bool ShowNamespace
        {
            get => _showNamespace;
            set => SetProperty(ref _showNamespace, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether is not all namespaces.
        /// </summary>
        public bool IsNotAllNamespaces
        {
            get => _isNotAllNamespaces;
            set => SetProperty(ref _isNotAllNamespaces, value);
        }

        /// <summary>
        /// Gets the collection of commands used in the filter popup.
        /// </summary>
        public IEnumerable<IMenuItemViewModel> FilterTypes => _filterTypes;

        /// <summary>
        /// Gets the command used to set the filter.
        /// </summary>
        public ICommand FilterNamespaceCommand { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NamespaceSelectorViewModel"/> class.
        /// </summary>
        /// <param name="projectContext">The current model workspace</param>
        /// <param name="dispatcher">The dispatcher</param>
        public NamespaceSelectorViewModel(IProjectContext projectContext, IDispatcher dispatcher)
        {
            Tree = new NamespaceTreeViewModel(projectContext, dispatcher);

            var selectedNode = Tree.RootNodes.FirstOrDefault();
            Tree.SelectedNode = selectedNode;

            UpdateSelectedPath(Tree.SelectedNode);
            Tree.SelectedNodeChanged += OnSelectedNodeChanged;

            FilterNamespaceCommand = new DelegateCommand<NamespaceFilter?>(OnFilterNamespace);

            _filterTypes = new ObservableCollection<IMenuItemViewModel>();
            SetFilterTypes();
        }

        /// <summary>
        /// Determines whether namespace is visible in the trees based on current <see cref="NamespaceFilter"/>.
        /// </summary>
        /// <param name="namespace">The namespace to validate visibility for</param>
        /// <returns>True if is visible, false if not.</returns>
        public bool IsNamespaceVisible(INamespace @namespace)
        {
            switch (CurrentNamespaceFilter)
            {
                case NamespaceFilter.AllNameSpaces:
                    return true;
                case NamespaceFilter.IncludeSubnamespaces:
                    return @namespace.ToHierarchy().Contains(SelectedNamespace);
                case NamespaceFilter.SelectedNamespace:
                    return Equals(@namespace, SelectedNamespace);
                default:
                    return false;
            }
        }

        private void SetFilterTypes()
        {
            _filterTypes.Add(CreateMenuItem(Resources.FilterNamespaceButton_ShowSelected, "Icon.Namespace-S", NamespaceFilter.SelectedNamespace));
            _filterTypes.Add(CreateMenuItem(Resources.FilterNamespaceButton_IncludeSubnamespaces, "Icon.IncludeSubnamespace-S", NamespaceFilter.IncludeSubnamespaces));
            _filterTypes.Add(CreateMenuItem(Resources.FilterNamespaceButton_ShowAll, "Icon.HideNamespace-S", NamespaceFilter.AllNameSpaces));
        }

        private IMenuItemViewModel CreateMenuItem(string header, string icon, NamespaceFilter filter)
        {
            var menuItem = new MenuItemViewModel
            {
                Header = header,
                Icon = icon,
                Command = FilterNamespaceCommand,
                CommandParameter = filter
            };

            return menuItem;
        }

        private void OnFilterNamespace(NamespaceFilter? filter)
        {
            CurrentNamespaceFilter = filter ?? default;
            NamespaceFilterChanged?.Invoke(this, EventArgs.Empty);
        }

        #region IDisposable Support

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Tree.SelectedNodeChanged -= OnSelectedNodeChanged;
            Tree.Dispose();
        }

        private void OnSelectedNodeChanged(object sender, ValueChangedEventArgs<NamespaceTreeNodeViewModel> e)
        {
            var node = e.NewValue;

            UpdateSelectedPath(node);

            IsOpen = node == null;
        }

        private void UpdateSelectedPath(NamespaceTreeNodeViewModel node)
        {
            SelectedPath = node?.GetHierarchy().OfType<NamespaceTreeNodeViewModel>().Reverse().ToList() ?? Enumerable.Empty<NamespaceTreeNodeViewModel>();
            OnPropertyChanged(() => SelectedNamespace);
            SelectedNamespaceChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
