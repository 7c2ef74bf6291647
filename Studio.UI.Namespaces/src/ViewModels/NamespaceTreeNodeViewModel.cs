/*
 * Mirrors one namespace as a tree node. The name is copied at construction and refreshed on the
 * dispatcher when the namespace raises a Name change. Child nodes are built only when
 * CreateChildren runs; after that, changes to the sub-namespace collection are synced into them. A
 * node's own IsSelected change is forwarded to its tree, which keeps a single selected node.
 * Dispose detaches every handler this node attached and tells the tree, so a removed selected node
 * hands the selection to its parent.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Namespaces.ViewModels
{
    /// <summary>
    /// A namespace in a <see cref="NamespaceTreeViewModel"/>. Its children follow the namespace's sub-namespaces and
    /// its name follows the namespace's name.
    /// </summary>
    public class NamespaceTreeNodeViewModel : AbstractTreeNodeViewModel<NamespaceTreeNodeViewModel>
    {
        private readonly NamespaceTreeViewModel _tree;
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Null until CreateChildren runs; Dispose uses that to know whether the collection handler
        /// was ever attached.
        /// </summary>
        private ObservableCollection<NamespaceTreeNodeViewModel> _children;
        private string _name;
        private RenameMode _renameMode;
        private bool _isExpanded;

        public NamespaceTreeNodeViewModel(INamespace @namespace, NamespaceTreeViewModel tree, NamespaceTreeNodeViewModel parent, IDispatcher dispatcher)
        {
            Namespace = @namespace;
            _tree = tree;
            _dispatcher = dispatcher;
            Parent = parent;
            _name = @namespace.Name;
            FocusTrigger = new FocusTrigger();

            Namespace.PropertyChanged += OnNamespaceChanged;
            PropertyChanged += OnOwnPropertyChanged;
        }

        public INamespace Namespace { get; }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        /// <summary>While set, the view shows the node's rename box.</summary>
        public RenameMode RenameMode
        {
            get => _renameMode;
            set => SetProperty(ref _renameMode, value);
        }

        /// <summary>Whether the node is below the root, i.e. a namespace that may be renamed, deleted and moved.</summary>
        public bool IsChildNode => !Namespace.IsRoot();

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }

        public FocusTrigger FocusTrigger { get; }

        protected override IEnumerable<NamespaceTreeNodeViewModel> CreateChildren()
        {
            _children = new ObservableCollection<NamespaceTreeNodeViewModel>(Namespace.Namespaces.Select(CreateChild));
            // The handler is attached only when the sub-namespace collection raises change events;
            // otherwise the children stay as first built.
            if (Namespace.Namespaces is INotifyCollectionChanged namespaces)
            {
                namespaces.CollectionChanged += OnNamespacesChanged;
            }

            return _children;
        }

        public override void Dispose()
        {
            Namespace.PropertyChanged -= OnNamespaceChanged;
            PropertyChanged -= OnOwnPropertyChanged;
            if (_children != null && Namespace.Namespaces is INotifyCollectionChanged namespaces)
            {
                namespaces.CollectionChanged -= OnNamespacesChanged;
            }

            // Runs after the handlers are detached. If this node is selected, the tree moves the
            // selection to the parent, or to none for a root node.
            _tree.OnNodeDisposed(this);
            base.Dispose();
        }

        private NamespaceTreeNodeViewModel CreateChild(INamespace @namespace)
        {
            return new NamespaceTreeNodeViewModel(@namespace, _tree, this, _dispatcher);
        }

        private void OnNamespacesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _dispatcher.Invoke(() =>
            {
                // ToList takes a snapshot, since removing from _children while enumerating it
                // would throw. Each removed node is disposed so that its own handlers go away too.
                foreach (var removed in _children.Where(node => !Namespace.Namespaces.Contains(node.Namespace)).ToList())
                {
                    _children.Remove(removed);
                    removed.Dispose();
                }

                foreach (var added in Namespace.Namespaces.Where(ns => _children.All(node => !Equals(node.Namespace, ns))))
                {
                    // Each new node goes to the index its namespace has in Namespace.Namespaces.
                    // For example, with nodes [A, C] and namespaces [A, B, C], B is inserted at
                    // index 1.
                    _children.Insert(Namespace.Namespaces.IndexOf(added), CreateChild(added));
                }
            });
        }

        private void OnNamespaceChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(INamespace.Name))
            {
                _dispatcher.Invoke(() => Name = Namespace.Name);
            }
        }

        private void OnOwnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsSelected))
            {
                _tree.OnNodeSelectionChanged(this);
            }
        }
    }
}
