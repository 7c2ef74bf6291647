/*
 * Tree item that selects itself on right-button press and creates the same type for its children,
 * so this holds at every depth.
 */
namespace Jaldanex.Guide.Ui.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public class GuideTreeViewItem : TreeViewItem
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new GuideTreeViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is GuideTreeViewItem;
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            // SetCurrentValue keeps any binding on IsSelected.
            SetCurrentValue(IsSelectedProperty, true);
            // Handling stops ancestor items on the bubbling route from selecting themselves too.
            e.Handled = true;
            base.OnMouseRightButtonDown(e);
        }
    }
}
