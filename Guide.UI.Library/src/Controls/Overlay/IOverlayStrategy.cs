/*
 * Strategy for an Overlay: sets its bounds from its content, and resizes it by a delta in a given
 * Overlay.ResizeMode.
 */
using System.Windows;

namespace Jaldanex.Guide.Ui.Controls.Overlay
{
    internal interface IOverlayStrategy
    {
        void UpdateBounds(Overlay overlay, FrameworkElement content);

        /// <summary>
        /// The delta is a double applied along the chosen resize mode, so its sign and units follow
        /// the caller's measurement.
        /// </summary>
        void Resize(Overlay.ResizeMode resizeMode, double delta, Overlay overlay, FrameworkElement content);
    }
}
