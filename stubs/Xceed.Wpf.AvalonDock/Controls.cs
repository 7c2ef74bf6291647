// Stand-in for Xceed AvalonDock: the controls a DockingManager builds to show its layout. A panel
// becomes a grid with splitters between its children, a pane becomes a tab control whose tabs show
// the contents, and an auto-hidden anchorable becomes a button that opens it in a popup.
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock.Controls
{
    public class LayoutPanelControl : Grid
    {
        public LayoutPanelControl(LayoutPanel model, DockingManager manager)
        {
            bool horizontal = model.Orientation == Orientation.Horizontal;
            var children = model.Children.ToList();
            for (int i = 0; i < children.Count; i++)
            {
                if (i > 0)
                {
                    AddCell(horizontal, new GridLength(4), new GridSplitter
                    {
                        HorizontalAlignment = HorizontalAlignment.Stretch,
                        VerticalAlignment = VerticalAlignment.Stretch,
                        ResizeBehavior = GridResizeBehavior.PreviousAndNext
                    });
                }
                AddCell(horizontal, new GridLength(1, GridUnitType.Star), CreateControl(children[i], manager));
            }
        }

        private void AddCell(bool horizontal, GridLength size, UIElement element)
        {
            if (horizontal)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = size });
                SetColumn(element, ColumnDefinitions.Count - 1);
            }
            else
            {
                RowDefinitions.Add(new RowDefinition { Height = size });
                SetRow(element, RowDefinitions.Count - 1);
            }
            Children.Add(element);
        }

        private static UIElement CreateControl(ILayoutPanelElement element, DockingManager manager)
        {
            switch (element)
            {
                case LayoutPanel panel:
                    return new LayoutPanelControl(panel, manager);
                case LayoutAnchorablePane anchorablePane:
                    return new LayoutPaneControl(anchorablePane, manager);
                case LayoutDocumentPane documentPane:
                    return new LayoutPaneControl(documentPane, manager);
                default:
                    return new Border();
            }
        }
    }

    /// <summary>Shows a pane's contents as tabs; the selected tab and the pane's selection follow each other.</summary>
    public class LayoutPaneControl : TabControl
    {
        private readonly ILayoutContentSelector _selector;
        private readonly DockingManager _manager;
        private bool _showingSelection;

        internal LayoutPaneControl(ILayoutContainer model, DockingManager manager)
        {
            _selector = (ILayoutContentSelector)model;
            _manager = manager;
            // A tab control selects its first tab as tabs come in; that is not the user's choice.
            _showingSelection = true;
            foreach (var content in model.Children.OfType<LayoutContent>())
            {
                if (content is LayoutAnchorable anchorable && anchorable.IsAutoHidden)
                {
                    continue;
                }
                // The presenter goes into a Border of its own, which lets it go at once when the view
                // is rebuilt; a tab control's content host would keep it until its next layout pass.
                var tab = new TabItem { Tag = content, Content = new Border { Child = manager.GetPresenter(content) } };
                tab.SetBinding(HeaderedContentControl.HeaderProperty, new Binding(nameof(LayoutContent.Title)) { Source = content });
                Items.Add(tab);
            }
            _showingSelection = false;
            ShowSelection(true);
            model.PropertyChanged += OnModelPropertyChanged;
            manager.ViewDropped += (sender, e) => model.PropertyChanged -= OnModelPropertyChanged;
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ILayoutContentSelector.SelectedContentIndex))
            {
                ShowSelection(false);
            }
        }

        // Shows the pane's selected content; at first, when that is not among the tabs (it may
        // be auto-hidden), the first tab. A selection made here is not reported back.
        private void ShowSelection(bool initial)
        {
            var tabs = Items.OfType<TabItem>().ToList();
            var tab = tabs.FirstOrDefault(t => t.Tag == _selector.SelectedContent) ?? (initial ? tabs.FirstOrDefault() : null);
            if (tab == null)
            {
                return;
            }
            _showingSelection = true;
            try
            {
                SelectedItem = tab;
            }
            finally
            {
                _showingSelection = false;
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (!_showingSelection && SelectedItem is TabItem tab && tab.Tag is LayoutContent content)
            {
                _selector.SelectedContentIndex = _selector.IndexOf(content);
                _manager.OnContentSelected(content);
            }
        }
    }

    /// <summary>
    /// The button of an auto-hidden anchorable; checking it opens the anchorable above it. The popup
    /// goes beside the button, so that the content finds the resources of the window.
    /// </summary>
    public class LayoutAutoHideButton : ToggleButton
    {
        internal LayoutAutoHideButton(LayoutAnchorable model, DockingManager manager)
        {
            SetBinding(ContentProperty, new Binding(nameof(LayoutContent.Title)) { Source = model });
            var host = new Border
            {
                Background = SystemColors.WindowBrush,
                BorderBrush = SystemColors.ActiveBorderBrush,
                BorderThickness = new Thickness(1),
                Child = manager.GetPresenter(model),
                MinWidth = model.AutoHideMinWidth,
                MinHeight = model.AutoHideMinHeight
            };
            if (model.AutoHideWidth > 0)
            {
                host.Width = Math.Max(model.AutoHideWidth, model.AutoHideMinWidth);
            }
            if (model.AutoHideHeight > 0)
            {
                host.Height = Math.Max(model.AutoHideHeight, model.AutoHideMinHeight);
            }
            var popup = new Popup { Child = host, PlacementTarget = this, Placement = PlacementMode.Top, StaysOpen = false };
            popup.SetBinding(Popup.IsOpenProperty, new Binding(nameof(IsChecked)) { Source = this, Mode = BindingMode.TwoWay });
            Popup = popup;
        }

        public Popup Popup { get; }
    }
}
