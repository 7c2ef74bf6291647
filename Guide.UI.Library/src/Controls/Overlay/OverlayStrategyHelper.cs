/*
 * Size and position arithmetic shared by the overlay strategies: sizes go onto the content,
 * positions onto the overlay as Canvas.Left/Top. The delta limits keep a resize within the
 * content's Min and Max sizes; a delta on the left or top edge grows the size when negative.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Jaldanex.Guide.Ui.Controls.Overlay
{
    internal static class OverlayStrategyHelper
    {
        public static double LimitMinMax(double value, double min, double max)
        {
            return Math.Max(min, Math.Min(max, value));
        }

        /// <summary>
        /// Example: size 300, min 200 and a delta of 150 give 100, leaving a size of 200.
        /// </summary>
        public static double LimitDeltaMinMaxWhenLeftOrTop(double size, double min, double max, double delta)
        {
            return size - LimitMinMax(size - delta, min, max);
        }

        /// <summary>
        /// Example: size 300, max 350 and a delta of 100 give 50, leaving a size of 350.
        /// </summary>
        public static double LimitDeltaMinMaxWhenRightOrBottom(double size, double min, double max, double delta)
        {
            return LimitMinMax(size + delta, min, max) - size;
        }

        public static void SetWidth(FrameworkElement content, double width) => content.Width = width;

        public static void SetHeight(FrameworkElement content, double height) => content.Height = height;

        public static void SetLeft(Overlay overlay, double left) => Canvas.SetLeft(overlay, left);

        public static void SetTop(Overlay overlay, double top) => Canvas.SetTop(overlay, top);

        /// <summary>
        /// Moves the left edge by delta and keeps the right edge where it is.
        /// </summary>
        public static void ResizeLeft(Overlay overlay, Rect overlayBounds, FrameworkElement content, double delta)
        {
            SetWidth(content, content.Width - delta);
            SetLeft(overlay, overlayBounds.Left + delta);
        }

        public static void ResizeBottom(FrameworkElement content, double delta)
        {
            SetHeight(content, content.Height + delta);
        }
    }
}
