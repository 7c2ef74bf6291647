// Stand-in for Xceed AvalonDock: the DockingManager control. It shows its Layout as nested grids of
// tabbed panes with splitters, and auto-hidden anchorables as buttons in a bar at the bottom. Items
// of AnchorablesSource are shown as anchorables (placed through the LayoutUpdateStrategy), and
// ActiveContent follows the selected tab.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Xceed.Wpf.AvalonDock.Controls;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock
{
    public class DockingManager : Control
    {
        public static readonly DependencyProperty LayoutProperty =
            DependencyProperty.Register(nameof(Layout), typeof(LayoutRoot), typeof(DockingManager),
                new FrameworkPropertyMetadata(null, OnLayoutChanged, CoerceLayout));

        public static readonly DependencyProperty LayoutUpdateStrategyProperty =
            DependencyProperty.Register(nameof(LayoutUpdateStrategy), typeof(ILayoutUpdateStrategy), typeof(DockingManager));

        public static readonly DependencyProperty AnchorablesSourceProperty =
            DependencyProperty.Register(nameof(AnchorablesSource), typeof(IEnumerable), typeof(DockingManager),
                new FrameworkPropertyMetadata(null, OnAnchorablesSourceChanged));

        public static readonly DependencyProperty ActiveContentProperty =
            DependencyProperty.Register(nameof(ActiveContent), typeof(object), typeof(DockingManager),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnActiveContentChanged));

        private readonly DockPanel _view = new DockPanel();
        private readonly Dictionary<LayoutContent, ContentPresenter> _presenters = new Dictionary<LayoutContent, ContentPresenter>();
        private List<object> _sourceItems = new List<object>();
        private bool _rebuildPending;

        public DockingManager()
        {
            AddVisualChild(_view);
            AddLogicalChild(_view);
            SetCurrentValue(LayoutProperty, new LayoutRoot());
        }

        public event EventHandler LayoutChanging;

        public event EventHandler LayoutChanged;

        public LayoutRoot Layout
        {
            get => (LayoutRoot)GetValue(LayoutProperty);
            set => SetValue(LayoutProperty, value);
        }

        public ILayoutUpdateStrategy LayoutUpdateStrategy
        {
            get => (ILayoutUpdateStrategy)GetValue(LayoutUpdateStrategyProperty);
            set => SetValue(LayoutUpdateStrategyProperty, value);
        }

        public IEnumerable AnchorablesSource
        {
            get => (IEnumerable)GetValue(AnchorablesSourceProperty);
            set => SetValue(AnchorablesSourceProperty, value);
        }

        /// <summary>The Content of the selected tab; setting it selects the tab showing it.</summary>
        public object ActiveContent
        {
            get => GetValue(ActiveContentProperty);
            set => SetValue(ActiveContentProperty, value);
        }

        /// <summary>Set by XmlLayoutSerializer while it reads, so that source items wait for the new layout.</summary>
        internal bool SuspendAnchorablesSourceBinding { get; set; }

        #region Layout

        private static object CoerceLayout(DependencyObject d, object value)
        {
            return value ?? new LayoutRoot();
        }

        private static void OnLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DockingManager)d).OnLayoutChanged((LayoutRoot)e.OldValue, (LayoutRoot)e.NewValue);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // LayoutChanging has to come before the new value is stored, which a change callback
            // is too late for.
            if (e.Property == LayoutProperty && e.OldValue != null)
            {
                LayoutChanging?.Invoke(this, EventArgs.Empty);
            }
            base.OnPropertyChanged(e);
        }

        private void OnLayoutChanged(LayoutRoot oldLayout, LayoutRoot newLayout)
        {
            if (oldLayout != null)
            {
                oldLayout.Updated -= OnLayoutUpdated;
            }
            newLayout.Updated += OnLayoutUpdated;
            SynchronizeAnchorablesSource();
            Rebuild();
            LayoutChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnLayoutUpdated(object sender, EventArgs e)
        {
            // Changes come in bursts (a pane emptied and replaced, several items added); one
            // rebuild after the burst is enough.
            if (_rebuildPending)
            {
                return;
            }
            _rebuildPending = true;
            Dispatcher.BeginInvoke(new Action(Rebuild), DispatcherPriority.Normal);
        }

        #endregion

        #region AnchorablesSource

        private static void OnAnchorablesSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var manager = (DockingManager)d;
            if (e.OldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= manager.OnAnchorablesSourceCollectionChanged;
            }
            if (e.NewValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += manager.OnAnchorablesSourceCollectionChanged;
            }
            manager.SynchronizeAnchorablesSource();
        }

        private void OnAnchorablesSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SynchronizeAnchorablesSource();
        }

        /// <summary>
        /// Removes the contents showing items that left the source, and adds an anchorable for each
        /// source item that no content shows yet (a layout read from XML may already show it).
        /// </summary>
        internal void SynchronizeAnchorablesSource()
        {
            if (SuspendAnchorablesSourceBinding)
            {
                return;
            }
            var items = AnchorablesSource?.Cast<object>().ToList() ?? new List<object>();
            var removedItems = _sourceItems.Except(items).ToList();
            _sourceItems = items;

            foreach (var content in Layout.Descendents().Where(c => removedItems.Contains(c.Content)).ToList())
            {
                content.Parent?.RemoveChild(content);
            }
            var shown = new HashSet<object>(Layout.Descendents().Select(c => c.Content).Where(c => c != null));
            foreach (var item in items.Where(i => !shown.Contains(i)))
            {
                InsertAnchorable(CreateAnchorable(item));
            }
        }

        // The item's own Title and ContentId, where it has them, name the anchorable.
        private static LayoutAnchorable CreateAnchorable(object item)
        {
            return new LayoutAnchorable
            {
                Content = item,
                Title = ReadString(item, nameof(LayoutContent.Title)),
                ContentId = ReadString(item, nameof(LayoutContent.ContentId))
            };
        }

        private static string ReadString(object item, string propertyName)
        {
            return item.GetType().GetProperty(propertyName)?.GetValue(item) as string;
        }

        private void InsertAnchorable(LayoutAnchorable anchorable)
        {
            var layout = Layout;
            ILayoutContainer destination = layout.Descendents().OfType<LayoutAnchorable>()
                .Select(a => a.Parent).OfType<LayoutAnchorablePane>().FirstOrDefault()
                ?? LayoutRoot.Flatten(layout).OfType<LayoutAnchorablePane>().FirstOrDefault();
            var strategy = LayoutUpdateStrategy;
            // Only the before hook is called here. AvalonDock's ILayoutUpdateStrategy also has
            // AfterInsertAnchorable, which the real manager calls once the anchorable is placed.
            if (strategy == null || !strategy.BeforeInsertAnchorable(layout, anchorable, destination))
            {
                if (destination is LayoutAnchorablePane pane)
                {
                    pane.Children.Add(anchorable);
                }
                else
                {
                    layout.RootPanel.Children.Add(new LayoutAnchorablePane(anchorable));
                }
            }
        }

        #endregion

        #region ActiveContent

        private static void OnActiveContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var manager = (DockingManager)d;
            var content = manager.Layout.Descendents().FirstOrDefault(c => c.Content == e.NewValue && c.Content != null);
            if (content?.Parent is ILayoutContentSelector selector)
            {
                selector.SelectedContentIndex = selector.IndexOf(content);
            }
        }

        /// <summary>
        /// In this stub, ActiveContent follows whichever tab is selected in any pane. In
        /// AvalonDock, it follows the single content of the layout that is active (IsActive), not
        /// each pane's selection.
        /// </summary>
        internal void OnContentSelected(LayoutContent content)
        {
            if (content?.Content != null)
            {
                SetCurrentValue(ActiveContentProperty, content.Content);
            }
        }

        #endregion

        #region View

        /// <summary>One presenter per content, kept across rebuilds so views keep their state.</summary>
        internal ContentPresenter GetPresenter(LayoutContent content)
        {
            if (!_presenters.TryGetValue(content, out var presenter))
            {
                presenter = new ContentPresenter();
                presenter.SetBinding(ContentPresenter.ContentProperty,
                    new System.Windows.Data.Binding(nameof(LayoutContent.Content)) { Source = content });
                _presenters[content] = presenter;
            }
            return presenter;
        }

        /// <summary>Raised when a rebuild drops the controls of the previous view.</summary>
        internal event EventHandler ViewDropped;

        private void Rebuild()
        {
            _rebuildPending = false;
            ViewDropped?.Invoke(this, EventArgs.Empty);
            ViewDropped = null;
            var contents = new HashSet<LayoutContent>(Layout.Descendents());
            foreach (var pair in _presenters.ToList())
            {
                // Releases the presenter from the view that is about to be dropped.
                if (pair.Value.Parent is Decorator host)
                {
                    host.Child = null;
                }
                if (!contents.Contains(pair.Key))
                {
                    _presenters.Remove(pair.Key);
                }
            }

            _view.Children.Clear();
            var autoHideBar = new WrapPanel();
            foreach (var anchorable in contents.OfType<LayoutAnchorable>().Where(a => a.IsAutoHidden))
            {
                var button = new LayoutAutoHideButton(anchorable, this);
                autoHideBar.Children.Add(button);
                autoHideBar.Children.Add(button.Popup);
            }
            // This stub puts every auto-hidden anchorable in one bar at the bottom. AvalonDock
            // keeps them on the left, right, top or bottom side of the layout.
            DockPanel.SetDock(autoHideBar, Dock.Bottom);
            _view.Children.Add(autoHideBar);
            _view.Children.Add(new LayoutPanelControl(Layout.RootPanel, this));
        }

        /// <summary>
        /// The view here is one DockPanel built in code, and no control template applies.
        /// AvalonDock's DockingManager draws its layout through its template and theme.
        /// </summary>
        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index)
        {
            return _view;
        }

        protected override IEnumerator LogicalChildren
        {
            get { yield return _view; }
        }

        #endregion
    }
}
