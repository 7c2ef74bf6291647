/*
 * A button that opens its own ContextMenu on a normal click, placed relative to itself; it does
 * nothing when there is no menu or the menu is already open.
 */
namespace Jaldanex.Guide.Ui.Controls
{
    using System.Windows.Controls;

    public class ContextMenuButton : Button
    {
        protected override void OnClick()
        {
            base.OnClick();

            ContextMenu contextMenu = this.ContextMenu;
            if (contextMenu is null || contextMenu.IsOpen)
            {
                return;
            }

            contextMenu.PlacementTarget = this;
            contextMenu.IsOpen = true;
        }
    }
    
}
