/*
 * Sets the size and position of an overlay dialog Window from its content element and an untyped
 * anchor object.
 */
using System.Windows;

namespace Jaldanex.Guide.Ui.Controls.Overlay
{
    internal interface IOverlayDialogStrategy
    {
        void UpdateBounds(Window overlayDialog, FrameworkElement content, object anchor);
    }
}
