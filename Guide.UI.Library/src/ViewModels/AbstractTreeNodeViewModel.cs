/*
 * Base for tree nodes whose children are built lazily the first time Children is read. When the
 * children are created, the node subscribes to their default collection view. If a selected child
 * is removed, selection moves to the child now at the removed index, or to the last child. Dispose
 * unhooks that handler only if the children were ever created, disposes them and clears Parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Ui.ViewModels
{
    public abstract class AbstractTreeNodeViewModel<T> : ViewModel, IDisposable
    {
        private bool _isSelected;
        private readonly Lazy<IEnumerable<T>> _children;

        public bool IsSelected
        {
            get => _isSelected;
            set { SetProperty(ref _isSelected, value); }
        }

        public IEnumerable<T> Children => _children.Value;

        protected AbstractTreeNodeViewModel()
        {
            // Lazy defers CreateChildren until Children is first read, and in its default mode it
            // runs the factory only once.
            _children = new Lazy<IEnumerable<T>>(CreateChildrenInternal);
        }

        protected abstract IEnumerable<T> CreateChildren();

        public virtual void Dispose()
        {
            // Returning early avoids building children just to dispose them.
            if (!_children.IsValueCreated)
                return;
            var enumerable = _children.Value;
            
            var viewCollection = CollectionViewSource.GetDefaultView(enumerable);
            if (viewCollection != null)
                viewCollection.CollectionChanged -= OnViewCollectionChanged;
            
            ListUtils.DisposeEnumerable(enumerable);
            Parent = null;
        }

        private IEnumerable<T> CreateChildrenInternal()
        {
            var enumerable = CreateChildren();
            var viewCollection = CollectionViewSource.GetDefaultView(enumerable);
            if (viewCollection != null)
                viewCollection.CollectionChanged += OnViewCollectionChanged;

            return enumerable;
        }

        private void OnViewCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
                return;

            // Every removed item must be an AbstractTreeNodeViewModel<T>, or the cast throws.
            // Removing only unselected children leaves selection untouched.
            if (false == e.OldItems.Cast<AbstractTreeNodeViewModel<T>>().Any(node => node.IsSelected))
                return;

            var index = e.OldStartingIndex;
            var viewCollection = (ListCollectionView)CollectionViewSource.GetDefaultView(_children.Value);
            if (viewCollection == null)
                return;

            // For example, removing the selected last child of three at index 2 leaves Count 2, so
            // the index clamps to 1 and the new last child is selected. Removing the only child
            // gives -1, and nothing is selected.
            index = Math.Min(index, viewCollection.Count - 1);
            if (index >= 0)
            {
                if (viewCollection.GetItemAt(index) is AbstractTreeNodeViewModel<T> node)
                {
                    node.IsSelected = true;
                }
            }
        }
    }
}
