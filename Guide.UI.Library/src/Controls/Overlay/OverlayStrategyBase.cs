/*
 * Dispatches Resize calls to handlers that subclasses register per ResizeMode, and leaves
 * UpdateBounds to subclasses. Modes with no handler are ignored, and registering a mode twice
 * replaces the earlier handler.
 */
using System.Collections.Generic;
using System.Windows;

namespace Jaldanex.Guide.Ui.Controls.Overlay
{
    /// <summary>   Base class for <see cref="IOverlayStrategy"/> representations, implementing some base functionality. </summary>
    public abstract class OverlayStrategyBase : IOverlayStrategy
    {
        private readonly IDictionary<Overlay.ResizeMode, ResizeHandler> _resizeHandlers;

        protected OverlayStrategyBase()
        {
            _resizeHandlers = new Dictionary<Overlay.ResizeMode, ResizeHandler>();
        }

        /// <summary>
        /// Reached through Overlay.ApplyStrategy, which has already checked for a canvas and
        /// content, so handlers get a non-null content.
        /// </summary>
        public virtual void Resize(Overlay.ResizeMode resizeMode, double delta, Overlay overlay, FrameworkElement content)
        {
            if (!_resizeHandlers.TryGetValue(resizeMode, out var handler))
            {
                return;
            }

            handler(delta, overlay, content);
        }

        protected delegate void ResizeHandler(double delta, Overlay overlay, FrameworkElement content);

        protected void AddResizeHandler(Overlay.ResizeMode mode, ResizeHandler resizeHandler)
        {
            _resizeHandlers[mode] = resizeHandler;
        }

        public abstract void UpdateBounds(Overlay overlay, FrameworkElement content);
    }
}
