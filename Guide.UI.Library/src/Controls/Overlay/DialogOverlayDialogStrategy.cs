/*
 * Places a dialog window centred on its owner, taking the size the content asks for; without an
 * owner the window is centred on the screen.
 */
using System.Windows;

namespace Jaldanex.Guide.Ui.Controls.Overlay
{
    internal class DialogOverlayDialogStrategy : OverlayDialogStrategyBase
    {
        public override void UpdateBounds(Window overlayDialog, FrameworkElement content, object anchor)
        {
            TransferDialogSize(content, overlayDialog);

            if (overlayDialog.Owner == null)
            {
                overlayDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                return;
            }

            CenterOnOwner(overlayDialog, overlayDialog.Owner);
        }
    }
}
