/*
 * Places a search panel below its anchor, right-aligned with the anchor's right edge and kept
 * inside the canvas, and allows resizing only from the left and bottom edges. Sizes go onto the
 * content and positions onto the overlay through OverlayStrategyHelper.
 */
using System;
using System.Windows;

namespace Jaldanex.Guide.Ui.Controls.Overlay
{
    /// <summary>   Strategy for calculating overlay bounds, thereby enabling GUI operations on it. </summary>
    internal class SearchOverlayStrategy : OverlayStrategyBase
    {
        public SearchOverlayStrategy()
        {
            AddResizeHandler(Overlay.ResizeMode.Left, ResizeLeft);
            AddResizeHandler(Overlay.ResizeMode.Bottom, ResizeBottom);
        }

        public override void UpdateBounds(Overlay overlay, FrameworkElement content)
        {
            var canvasBounds = overlay.GetCanvasBounds();
            var anchorBounds = overlay.GetAnchorBounds();
            UpdateHorizontalBounds(overlay, content, anchorBounds);
            UpdateVerticalBounds(overlay, content, canvasBounds, anchorBounds);
        }

        /// <summary>
        /// Example: anchor Right 600 and ActualWidth 250 give left 350; an ActualWidth of 800 is
        /// cut to 600, giving left 0. The cap comes before the min and max limits, and left never
        /// drops below 0.
        /// </summary>
        private void UpdateHorizontalBounds(Overlay overlay, FrameworkElement content, Rect anchorBounds)
        {
            var width = content.ActualWidth;
            width = Math.Min(width, anchorBounds.Right);
            width = OverlayStrategyHelper.LimitMinMax(width, content.MinWidth, content.MaxWidth);

            double left = anchorBounds.Right - width;
            left = Math.Max(left, 0);

            OverlayStrategyHelper.SetWidth(content, width);
            OverlayStrategyHelper.SetLeft(overlay, left);
        }

        /// <summary>
        /// Example: canvas height 500, anchor Bottom 120 and ActualHeight 450 give height 380 and
        /// top 120; had LimitMinMax returned 420, top would become 80, moving the panel up over the
        /// anchor, though never above 0.
        /// </summary>
        private void UpdateVerticalBounds(Overlay overlay, FrameworkElement content, Rect canvasBounds, Rect anchorBounds)
        {
            var height = content.ActualHeight;
            height = Math.Min(height, canvasBounds.Bottom - anchorBounds.Bottom);
            height = Math.Min(height, canvasBounds.Height);
            height = OverlayStrategyHelper.LimitMinMax(height, content.MinHeight, content.MaxHeight);

            double top = anchorBounds.Bottom;
            top = Math.Min(top, canvasBounds.Bottom - height);
            top = Math.Max(top, 0);

            OverlayStrategyHelper.SetHeight(content, height);
            OverlayStrategyHelper.SetTop(overlay, top);
        }

        /// <summary>
        /// Dragging left gives a negative delta that widens the panel; with the overlay Left at 30,
        /// a delta of -50 is cut to -30 so the edge stops at the canvas, and then the content's
        /// Width limits apply.
        /// </summary>
        private void ResizeLeft(double delta, Overlay overlay, FrameworkElement content)
        {
            var overlayBounds = overlay.GetOverlayBounds();
            var canvasBounds = overlay.GetCanvasBounds();

            if (overlayBounds.Left + delta < canvasBounds.Left)
            {
                /* Max is already reached, it is also mandatory to limit the delta, giving a nice outcome.
                 * Otherwise the size will be corrected next time, according to the last measures, causing wiered behavior. */
                delta = canvasBounds.Left - overlayBounds.Left;
            }

            delta = OverlayStrategyHelper.LimitDeltaMinMaxWhenLeftOrTop(content.Width, content.MinWidth, content.MaxWidth, delta);
            OverlayStrategyHelper.ResizeLeft(overlay, overlayBounds, content, delta);
        }

        /// <summary>
        /// Example: overlay Bottom 480, canvas Bottom 500 and a delta of 40 cut the delta to 20.
        /// </summary>
        private void ResizeBottom(double delta, Overlay overlay, FrameworkElement content)
        {
            var overlayBounds = overlay.GetOverlayBounds();
            var canvasBounds = overlay.GetCanvasBounds();

            if (overlayBounds.Bottom + delta > canvasBounds.Bottom)
            {
                /* Max is already reached, it is also mandatory to limit the delta, giving a nice outcome.
                 * Otherwise the size will be corrected next time, according to the last measures, causing wiered behavior. */
                delta = canvasBounds.Bottom - overlayBounds.Bottom;
            }

            delta = OverlayStrategyHelper.LimitDeltaMinMaxWhenRightOrBottom(content.Height, content.MinHeight, content.MaxHeight, delta);
            OverlayStrategyHelper.ResizeBottom(content, delta);
        }
    }
}
