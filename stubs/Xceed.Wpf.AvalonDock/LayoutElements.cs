// Stand-in for Xceed AvalonDock: the layout model. A LayoutRoot holds a tree of panels and panes
// whose leaves are LayoutContent (anchorables and documents). Each element knows its parent, and
// every change of the tree's shape is reported to the root, so the DockingManager that shows the
// layout can rebuild its view.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public interface ILayoutElement : INotifyPropertyChanged
    {
        ILayoutContainer Parent { get; }
    }

    public interface ILayoutContainer : ILayoutElement
    {
        IEnumerable<ILayoutElement> Children { get; }

        void RemoveChild(ILayoutElement element);
    }

    public interface ILayoutContentSelector
    {
        int SelectedContentIndex { get; set; }

        LayoutContent SelectedContent { get; }

        int IndexOf(LayoutContent content);
    }

    /// <summary>An element that can stand in a LayoutPanel: a panel or a pane.</summary>
    public interface ILayoutPanelElement : ILayoutElement
    {
    }

    public abstract class LayoutElement : ILayoutElement
    {
        private ILayoutContainer _parent;

        public event PropertyChangedEventHandler PropertyChanged;

        public ILayoutContainer Parent
        {
            get => _parent;
            internal set
            {
                if (_parent != value)
                {
                    _parent = value;
                    RaisePropertyChanged(nameof(Parent));
                }
            }
        }

        public LayoutRoot Root
        {
            get
            {
                ILayoutElement element = this;
                while (element.Parent != null)
                {
                    element = element.Parent;
                }
                return element as LayoutRoot;
            }
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>A container whose children are kept in an observable list.</summary>
    public abstract class LayoutGroup<T> : LayoutElement, ILayoutContainer where T : class, ILayoutElement
    {
        private readonly ObservableCollection<T> _children = new ObservableCollection<T>();

        protected LayoutGroup()
        {
            _children.CollectionChanged += OnChildrenChanged;
        }

        public ObservableCollection<T> Children => _children;

        IEnumerable<ILayoutElement> ILayoutContainer.Children => _children;

        public int ChildrenCount => _children.Count;

        public void RemoveChild(ILayoutElement element)
        {
            _children.Remove(element as T);
        }

        public void ReplaceChild(ILayoutElement oldElement, ILayoutElement newElement)
        {
            int index = _children.IndexOf(oldElement as T);
            if (index < 0)
            {
                throw new ArgumentException("The element is not a child of this container.", nameof(oldElement));
            }
            var replacement = newElement as T
                ?? throw new ArgumentException($"A {GetType().Name} cannot hold a {newElement?.GetType().Name}.", nameof(newElement));
            _children[index] = replacement;
        }

        private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var removed in (e.OldItems ?? new T[0]).OfType<LayoutElement>())
            {
                if (removed.Parent == this)
                {
                    removed.Parent = null;
                }
            }
            foreach (var added in _children.OfType<LayoutElement>())
            {
                if (added.Parent != this)
                {
                    // An element stands in one place only: adding it here takes it from the old one.
                    (added.Parent as ILayoutContainer)?.RemoveChild(added);
                    added.Parent = this;
                }
            }
            // An emptied pane or panel stays in the tree in this stub. AvalonDock's LayoutRoot has
            // a garbage-collection step that removes empty panes.
            OnChildrenCollectionChanged();
            Root?.RaiseUpdated();
        }

        protected virtual void OnChildrenCollectionChanged()
        {
        }
    }

    /// <summary>A row or column of panes and further panels.</summary>
    public class LayoutPanel : LayoutGroup<ILayoutPanelElement>, ILayoutPanelElement
    {
        private Orientation _orientation;

        public LayoutPanel()
        {
        }

        public LayoutPanel(ILayoutPanelElement firstChild)
        {
            Children.Add(firstChild);
        }

        public Orientation Orientation
        {
            get => _orientation;
            set
            {
                if (_orientation != value)
                {
                    _orientation = value;
                    RaisePropertyChanged(nameof(Orientation));
                    Root?.RaiseUpdated();
                }
            }
        }
    }

    /// <summary>A pane that shows one of its contents at a time, as tabs.</summary>
    public abstract class LayoutPaneBase<T> : LayoutGroup<T>, ILayoutPanelElement, ILayoutContentSelector
        where T : LayoutContent
    {
        private int _selectedContentIndex = -1;

        public int SelectedContentIndex
        {
            get => _selectedContentIndex;
            set
            {
                if (value < -1 || value >= ChildrenCount)
                {
                    value = -1;
                }
                if (_selectedContentIndex != value)
                {
                    // Only the index changes here. AvalonDock's panes also set IsSelected on the
                    // contents that lose and gain the selection.
                    _selectedContentIndex = value;
                    RaisePropertyChanged(nameof(SelectedContentIndex));
                    RaisePropertyChanged(nameof(SelectedContent));
                }
            }
        }

        public LayoutContent SelectedContent => _selectedContentIndex < 0 ? null : Children[_selectedContentIndex];

        public int IndexOf(LayoutContent content)
        {
            return content is T child ? Children.IndexOf(child) : -1;
        }

        // Keeps the selection on the same content, or on a neighbour when it was removed.
        protected override void OnChildrenCollectionChanged()
        {
            if (ChildrenCount == 0)
            {
                SelectedContentIndex = -1;
            }
            else if (_selectedContentIndex < 0 || _selectedContentIndex >= ChildrenCount)
            {
                SelectedContentIndex = Math.Max(0, Math.Min(_selectedContentIndex, ChildrenCount - 1));
            }
        }
    }

    public class LayoutAnchorablePane : LayoutPaneBase<LayoutAnchorable>
    {
        public LayoutAnchorablePane()
        {
        }

        public LayoutAnchorablePane(LayoutAnchorable anchorable)
        {
            Children.Add(anchorable);
        }
    }

    public class LayoutDocumentPane : LayoutPaneBase<LayoutContent>
    {
    }

    /// <summary>The top of a layout; its RootPanel holds everything shown.</summary>
    public class LayoutRoot : LayoutElement, ILayoutContainer
    {
        private LayoutPanel _rootPanel;

        public LayoutRoot()
        {
            RootPanel = new LayoutPanel(new LayoutDocumentPane());
        }

        /// <summary>Raised when the shape of the tree, or what it shows, changes.</summary>
        public event EventHandler Updated;

        public LayoutPanel RootPanel
        {
            get => _rootPanel;
            set
            {
                if (_rootPanel == value)
                {
                    return;
                }
                if (_rootPanel != null && _rootPanel.Parent == this)
                {
                    _rootPanel.Parent = null;
                }
                _rootPanel = value ?? new LayoutPanel();
                _rootPanel.Parent = this;
                RaisePropertyChanged(nameof(RootPanel));
                RaiseUpdated();
            }
        }

        /// <summary>
        /// In this stub, the root's only child is RootPanel. AvalonDock's LayoutRoot also holds the
        /// four auto-hide sides, floating windows and hidden anchorables, so its descendants
        /// include contents there as well.
        /// </summary>
        public IEnumerable<ILayoutElement> Children
        {
            get { yield return _rootPanel; }
        }

        public void RemoveChild(ILayoutElement element)
        {
            if (element == _rootPanel)
            {
                RootPanel = null;
            }
        }

        /// <summary>All contents of the layout, depth first.</summary>
        internal IEnumerable<LayoutContent> Descendents()
        {
            return Flatten(this).OfType<LayoutContent>();
        }

        internal static IEnumerable<ILayoutElement> Flatten(ILayoutElement element)
        {
            yield return element;
            if (element is ILayoutContainer container)
            {
                foreach (var child in container.Children.ToList().SelectMany(Flatten))
                {
                    yield return child;
                }
            }
        }

        internal void RaiseUpdated()
        {
            Updated?.Invoke(this, EventArgs.Empty);
        }
    }
}
