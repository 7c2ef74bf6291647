/*
 * Places a popup dialog window just right of its anchor with top edges aligned, then clamps it to
 * the working area of the screen under its top-left corner; without a usable anchor it is centred
 * on its owner.
 */
using System;
using System.Windows;
using Jaldanex.Guide.Ui.Tools;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Ui.Controls.Overlay
{
    internal class PopupOverlayDialogStrategy : OverlayDialogStrategyBase
    {
        private readonly IUiFramework _uiFramework;

        public PopupOverlayDialogStrategy(IUiFramework uiFramework)
        {
            Precondition.IsNotNull(uiFramework, "uiFramework");
            _uiFramework = uiFramework;
        }

        public override void UpdateBounds(Window overlayDialog, FrameworkElement content, object anchor)
        {
            TransferDialogSize(content, overlayDialog);

            try
            {
                var frameworkElement = GetAnchorElement(anchor);
                PositionRelativeToAnchor(overlayDialog, frameworkElement);
            }
            catch (Exception)
            {
                CenterOnOwner(overlayDialog, overlayDialog.Owner);
            }
        }

        private void PositionRelativeToAnchor(Window overlayDialog, FrameworkElement anchorElement)
        {
            if (anchorElement == null)
            {
                overlayDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                return;
            }

            var transform = overlayDialog.GetTransformFromDevice();
            Point anchorLocation = transform.Transform(anchorElement.PointToScreen(Origin));
            var anchorWidth = anchorElement.ActualWidth;

            overlayDialog.WindowStartupLocation = WindowStartupLocation.Manual;
            // Example: an anchor at screen (200, 100) and 150 wide gives Left 350 and Top 100
            // before LimitToScreen.
            overlayDialog.Left = anchorLocation.X + anchorWidth;
            overlayDialog.Top = anchorLocation.Y;
            LimitToScreen(overlayDialog, _uiFramework);
        }
    }
}
