/*
 * Helpers shared by strategies that place an overlay dialog Window; subclasses implement
 * UpdateBounds and combine anchor lookup, size transfer, clamping to the screen's working area and
 * centring on the owner.
 */
using System;
using System.Windows;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.Tools;

namespace Jaldanex.Guide.Ui.Controls.Overlay
{
    public abstract class OverlayDialogStrategyBase : IOverlayDialogStrategy
    {
        protected static readonly Point Origin = new Point(0, 0);

        public abstract void UpdateBounds(Window overlayDialog, FrameworkElement content, object anchor);

        /// <summary>
        /// A FrameworkElement is used as is, a WpfControlAnchor yields its Control when that is a
        /// FrameworkElement, and anything else, including null, gives null.
        /// </summary>
        protected static FrameworkElement GetAnchorElement(object anchor)
        {
            if (anchor is FrameworkElement frameworkElement)
            {
                return frameworkElement;
            }

            if (anchor is WpfControlAnchor wpfControlAnchor)
            {
                return wpfControlAnchor.Control as FrameworkElement;
            }
         
            return null;
        }

        /// <summary>
        /// Example: content Width 400 and Height NaN set the window Width to 400 and reset the
        /// content Width to NaN so it fills the window; a later call finds NaN and leaves the
        /// window alone.
        /// </summary>
        protected void TransferDialogSize(FrameworkElement content, Window overlayDialog)
        {
            var width = content.Width;
            if (!double.IsNaN(width))
            {
                overlayDialog.Width = width;
                content.Width = double.NaN;
            }

            var height = content.Height;
            if (!double.IsNaN(height))
            {
                overlayDialog.Height = height;
                content.Height = double.NaN;
            }
        }

        /// <summary>
        /// Right and bottom limits come before left and top, so a window larger than the working
        /// area ends up at the area's left or top edge; sizes are the ActualWidth and ActualHeight
        /// from the last layout.
        /// </summary>
        protected void LimitToScreen(Window overlayDialog, IUiFramework uiFramework)
        {
            var topLeft = new Point(overlayDialog.Left, overlayDialog.Top);
            var currentScreen = uiFramework.GetScreenFrom(topLeft);
            var transform = overlayDialog.GetTransformFromDevice();
            var displayRect = currentScreen.WorkingArea;
            displayRect.Transform(transform);
            overlayDialog.Left = Math.Min(overlayDialog.Left, displayRect.Right - overlayDialog.ActualWidth);
            overlayDialog.Left = Math.Max(overlayDialog.Left, displayRect.Left);
            overlayDialog.Top = Math.Min(overlayDialog.Top, displayRect.Bottom - overlayDialog.ActualHeight);
            overlayDialog.Top = Math.Max(overlayDialog.Top, displayRect.Top);
        }

        /// <summary>
        /// Example: an owner at (100, 50) sized 800 by 600 and a 400 by 300 dialog give Left 300
        /// and Top 200; the result is not clamped to the screen.
        /// </summary>
        protected void CenterOnOwner(Window overlayDialog, Window owner)
        {
            overlayDialog.WindowStartupLocation = WindowStartupLocation.Manual;
            var transform = overlayDialog.GetTransformFromDevice();
            Point ownerLocation = transform.Transform(owner.PointToScreen(Origin));
            var ownerSize = new Size(owner.ActualWidth, owner.ActualHeight);
            var dialogSize = new Size(overlayDialog.ActualWidth, overlayDialog.ActualHeight);
            var location = new Point((ownerSize.Width - dialogSize.Width) / 2, (ownerSize.Height - dialogSize.Height) / 2);
            location.Offset(ownerLocation.X, ownerLocation.Y);
            overlayDialog.Left = location.X;
            overlayDialog.Top = location.Y;
        }
    }
}
