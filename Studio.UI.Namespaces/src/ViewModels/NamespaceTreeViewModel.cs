using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Namespaces.ViewModels
{
    /// <summary>
    /// The tree of a project's namespaces, with one root node for the root namespace, and its selection.
    /// </summary>
    public class NamespaceTreeViewModel : ViewModel, IDisposable
    {
        private NamespaceTreeNodeViewModel _selectedNode;

        public NamespaceTreeViewModel(IProjectContext projectContext, IDispatcher dispatcher)
        {
            Precondition.IsNotNull(projectContext, nameof(projectContext));
            RootNodes = new ObservableCollection<NamespaceTreeNodeViewModel>
            {
                new NamespaceTreeNodeViewModel(projectContext.Project.RootNamespace, this, null, dispatcher) { IsExpanded = true }
            };
        }

        /// <summary>
        /// Raised when another node (or none) is selected.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<NamespaceTreeNodeViewModel>> SelectedNodeChanged;

        public IEnumerable<NamespaceTreeNodeViewModel> RootNodes { get; }

        public NamespaceTreeNodeViewModel SelectedNode
        {
            get => _selectedNode;
            set
            {
                NamespaceTreeNodeViewModel oldNode = _selectedNode;
                if (ReferenceEquals(oldNode, value))
                {
                    return;
                }

                _selectedNode = value;
                if (oldNode != null)
                {
                    oldNode.IsSelected = false;
                }

                if (value != null)
                {
                    value.IsSelected = true;
                }

                OnPropertyChanged(nameof(SelectedNode));
                OnPropertyChanged(nameof(SelectedNamespace));
                SelectedNodeChanged?.Invoke(this, new ValueChangedEventArgs<NamespaceTreeNodeViewModel>(oldNode, value));
            }
        }

        /// <summary>
        /// The namespace of the selected node; setting it selects (and shows) the namespace's node.
        /// </summary>
        public INamespace SelectedNamespace
        {
            get => SelectedNode?.Namespace;
            set => SelectedNode = GetTreeNode(value);
        }

        /// <summary>
        /// The node of the namespace, with its ancestors expanded; null when the namespace is not in the tree.
        /// </summary>
        public NamespaceTreeNodeViewModel GetTreeNode(INamespace @namespace)
        {
            if (@namespace == null)
            {
                return null;
            }

            NamespaceTreeNodeViewModel node = null;
            IEnumerable<NamespaceTreeNodeViewModel> level = RootNodes;
            foreach (INamespace step in @namespace.ToHierarchy().OfType<INamespace>())
            {
                if (node != null)
                {
                    node.IsExpanded = true;
                }

                node = level.FirstOrDefault(n => Equals(n.Namespace, step));
                if (node == null)
                {
                    return null;
                }

                level = node.Children;
            }

            return node;
        }

        public void Dispose()
        {
            foreach (NamespaceTreeNodeViewModel node in RootNodes)
            {
                node.Dispose();
            }
        }

        internal void OnNodeSelectionChanged(NamespaceTreeNodeViewModel node)
        {
            if (node.IsSelected)
            {
                SelectedNode = node;
            }
        }

        /// <summary>
        /// A removed node gives the selection to its parent.
        /// </summary>
        internal void OnNodeDisposed(NamespaceTreeNodeViewModel node)
        {
            if (ReferenceEquals(SelectedNode, node))
            {
                SelectedNode = node.Parent as NamespaceTreeNodeViewModel;
            }
        }
    }
}
