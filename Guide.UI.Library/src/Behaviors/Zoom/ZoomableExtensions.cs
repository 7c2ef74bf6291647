using System;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Ui.Behaviors.Zoom
{
    public static class ZoomableExtensions
    {
        /// <summary>
        ///     Returns whether the controls zoom level is bellow the maximum possible value
        /// </summary>
        /// <param name="zoomable">Control to test for</param>
        public static bool CanZoomIn(this IZoomable zoomable)
        {
            Precondition.IsNotNull(zoomable, nameof(zoomable));
            return zoomable.ZoomLevel < zoomable.MaxZoomLevel;
        }

        /// <summary>
        ///     Increases the zoom level by the given amount
        /// </summary>
        /// <param name="zoomable">Control to increase zoom level for</param>
        /// <param name="increment">Amount to increase with each step</param>
        public static void ZoomIn(this IZoomable zoomable, double increment)
        {
            Precondition.IsNotNull(zoomable, nameof(zoomable));
            var maximalZoomLevel = zoomable.MaxZoomLevel;
            var increasedZoomLevel = Math.Min(zoomable.ZoomLevel + increment, maximalZoomLevel);
            zoomable.ZoomLevel = increasedZoomLevel;
        }

        /// <summary>
        ///     Returns whether the controls zoom level is above the minimum possible value
        /// </summary>
        /// <param name="zoomable">Control to test for</param>
        public static bool CanZoomOut(this IZoomable zoomable)
        {
            Precondition.IsNotNull(zoomable, nameof(zoomable));
            return zoomable.ZoomLevel > zoomable.MinZoomLevel;
        }

        /// <summary>
        ///     Decreases the controls zoom level by the given amount
        /// </summary>
        /// <param name="zoomable">Control to decrease zoom level for</param>
        /// <param name="increment">Amount to decrease with each step</param>
        public static void ZoomOut(this IZoomable zoomable, double increment)
        {
            Precondition.IsNotNull(zoomable, nameof(zoomable));
            var minimalZoomLevel = zoomable.MinZoomLevel;
            var decreasedZoomLevel = Math.Max(zoomable.ZoomLevel - increment, minimalZoomLevel);
            zoomable.ZoomLevel = decreasedZoomLevel;
        }
    }
}
