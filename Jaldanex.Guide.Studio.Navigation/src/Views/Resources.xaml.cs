using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Jaldanex.Guide.Studio.Navigation.ViewModels;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.Navigation.Views
{
    /// <summary>
    /// The views of the navigation panels; a node selected in a tree is handed to the tree's select command.
    /// </summary>
    public partial class NavigationViews : ResourceDictionary
    {
        public NavigationViews()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Selects the item and builds its menu: open, the node's context menu items (the Studio's standard
        /// commands, routed to the tree), converting a choice transition and jumping to the origin template.
        /// </summary>
        private void OnItemContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var item = (TreeViewItem)sender;
            if (NearestItem(e.OriginalSource as DependencyObject) != item || !(item.DataContext is INavigationTreeNodeViewModel node) || !(item.Tag is NavigationTreeViewModel tree))
            {
                return;
            }

            item.IsSelected = true;
            var menu = new ContextMenu { PlacementTarget = item };
            menu.Items.Add(new MenuItem { Header = Resources.ContextMenu_Open, Command = tree.OpenCommand });
            foreach (IMenuItemViewModel menuItem in node.ContextMenuItems)
            {
                // The Studio's menu item style: header, command, sub-items; a separator shows as one.
                menu.Items.Add(new MenuItem { DataContext = menuItem, Style = (Style)item.FindResource("MenuItemViewModelStyle"), CommandTarget = item });
            }

            menu.Items.Add(new MenuItem { Header = Resources.ContextMenu_ConvertToElseTransition, Command = tree.ConvertToElseTransitionCommand });
            menu.Items.Add(new MenuItem { Header = Resources.ContextMenu_JumpToOriginTemplate, Command = tree.JumpToOriginTemplateCommand });
            item.ContextMenu = menu;
        }

        private static TreeViewItem NearestItem(DependencyObject element)
        {
            while (element != null && !(element is TreeViewItem))
            {
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }

            return (TreeViewItem)element;
        }

        private void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var tree = ((FrameworkElement)sender).DataContext as NavigationTreeViewModel;
            if (tree?.SelectCommand?.CanExecute(e.NewValue) == true)
            {
                tree.SelectCommand.Execute(e.NewValue);
            }
        }
    }
}
