/*
 * Centres a dialog overlay in its canvas, sized as it measures itself but never larger than the
 * canvas; it offers no resizing.
 */
using System;
using System.Windows;

namespace Jaldanex.Guide.Ui.Controls.Overlay
{
    internal class DialogOverlayStrategy : OverlayStrategyBase
    {
        public override void UpdateBounds(Overlay overlay, FrameworkElement content)
        {
            var canvasBounds = overlay.GetCanvasBounds();
            if (canvasBounds.IsEmpty)
            {
                return;
            }

            var width = Math.Min(content.ActualWidth, canvasBounds.Width);
            var height = Math.Min(content.ActualHeight, canvasBounds.Height);

            OverlayStrategyHelper.SetLeft(overlay, Math.Max((canvasBounds.Width - width) / 2, 0));
            OverlayStrategyHelper.SetTop(overlay, Math.Max((canvasBounds.Height - height) / 2, 0));
        }
    }
}
