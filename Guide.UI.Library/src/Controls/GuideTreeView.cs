/*
 * Makes the tree build GuideTreeViewItem containers, so root items also select on right-click.
 */
namespace Jaldanex.Guide.Ui.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    public class GuideTreeView : TreeView
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new GuideTreeViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is GuideTreeViewItem;
        }
    }
}
