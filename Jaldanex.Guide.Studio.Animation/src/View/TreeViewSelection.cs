/*
 * Selection in the editors' trees: SelectedItem binds the selected row both ways (a row the view model
 * selects is looked up among the expanded items and selected), SelectionChangedCommand runs with the newly
 * selected item. A right-clicked item is selected and focused before its context menu opens, so the menu's
 * routed commands act on it.
 * The tree is hooked when the binding gives its first value, also while that stays null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Jaldanex.Guide.Studio.Animation.View
{
    public static class TreeViewSelection
    {
        /// <summary>
        /// AttachOnCoerce is a coerce callback, which runs each time a value is set, even one equal
        /// to the current null. A property-changed callback would not run in that case.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.RegisterAttached(
            "SelectedItem", typeof(object), typeof(TreeViewSelection),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged, AttachOnCoerce));

        public static readonly DependencyProperty SelectionChangedCommandProperty = DependencyProperty.RegisterAttached(
            "SelectionChangedCommand", typeof(ICommand), typeof(TreeViewSelection), new PropertyMetadata(null, OnCommandChanged));

        public static object GetSelectedItem(DependencyObject d) => d.GetValue(SelectedItemProperty);

        public static void SetSelectedItem(DependencyObject d, object value) => d.SetValue(SelectedItemProperty, value);

        public static ICommand GetSelectionChangedCommand(DependencyObject d) => (ICommand)d.GetValue(SelectionChangedCommandProperty);

        public static void SetSelectionChangedCommand(DependencyObject d, ICommand value) => d.SetValue(SelectionChangedCommandProperty, value);

        /// <summary>
        /// Setting only a command also hooks the tree.
        /// </summary>
        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Attach((TreeView)d);
        }

        private static object AttachOnCoerce(DependencyObject d, object value)
        {
            // The value passes through unchanged, and the callback is used only to hook the tree.
            Attach((TreeView)d);
            return value;
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tree = (TreeView)d;
            // Nothing happens for null, so clearing the selection in the view model does not
            // deselect the tree. Nothing happens either for an item the tree already selects,
            // which stops the write-back from OnTreeSelectedItemChanged from looping, or for an
            // item without a container.
            if (e.NewValue != null && !Equals(tree.SelectedItem, e.NewValue) && Find(tree, e.NewValue) is TreeViewItem item)
            {
                item.IsSelected = true;
                item.BringIntoView();
            }
        }

        private static void Attach(TreeView tree)
        {
            // Removing a handler before adding it keeps Attach idempotent, even though it runs on
            // every coerce.
            tree.SelectedItemChanged -= OnTreeSelectedItemChanged;
            tree.SelectedItemChanged += OnTreeSelectedItemChanged;
            tree.ContextMenuOpening -= OnTreeContextMenuOpening;
            tree.ContextMenuOpening += OnTreeContextMenuOpening;
        }

        private static void OnTreeContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var element = e.OriginalSource as DependencyObject;
            // The climb starts at the clicked element. Visuals go up by their visual parent, and
            // non-visual content such as text elements goes up by its logical parent, until a
            // TreeViewItem or the root is reached.
            while (element != null && !(element is TreeViewItem))
            {
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }

            // A right-click outside every item leaves the selection as it is.
            if (element is TreeViewItem item)
            {
                item.IsSelected = true;
                item.Focus();
            }
        }

        private static void OnTreeSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var tree = (TreeView)sender;
            // The new item is written back to the bound property. OnSelectedItemChanged then finds
            // it equal to the tree's selection and skips the lookup.
            SetSelectedItem(tree, e.NewValue);
            ICommand command = GetSelectionChangedCommand(tree);
            // The command's parameter is the new item, which may be null when the selection is
            // cleared.
            if (command != null && command.CanExecute(e.NewValue))
            {
                command.Execute(e.NewValue);
            }
        }

        private static TreeViewItem Find(ItemsControl parent, object item)
        {
            // The direct children of this level are checked first.
            if (parent.ItemContainerGenerator.ContainerFromItem(item) is TreeViewItem found)
            {
                return found;
            }

            foreach (object child in parent.Items)
            {
                // The search descends only through containers that already exist. An item below a
                // node whose container was never generated is not found, and null is returned.
                if (parent.ItemContainerGenerator.ContainerFromItem(child) is TreeViewItem container && Find(container, item) is TreeViewItem inner)
                {
                    return inner;
                }
            }

            return null;
        }
    }
}
