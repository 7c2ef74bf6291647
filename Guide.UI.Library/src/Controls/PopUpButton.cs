/*
 * A button whose context menu opens only by clicking it. The constructor turns off the usual
 * right-click opening, and OnClick enables the menu and shows it directly below the button.
 */
namespace Jaldanex.Guide.Ui.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    public class PopUpButton : Button
    {
        public PopUpButton()
        {
            ContextMenuService.SetIsEnabled(this, false);
        }

        protected override void OnClick()
        {
            base.OnClick();

            if (this.ContextMenu == null)
            {
                return;
            }

            this.ContextMenu.IsEnabled = true;
            this.ContextMenu.PlacementTarget = this;
            this.ContextMenu.Placement = PlacementMode.Bottom;
            this.ContextMenu.IsOpen = true;
        }
    }
}
