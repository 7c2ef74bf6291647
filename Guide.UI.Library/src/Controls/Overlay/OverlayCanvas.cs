/*
 * Keeps at most one Overlay as a child of this canvas, driven by the Overlay and Anchor
 * properties. Any object given as Overlay that is not itself an Overlay is wrapped in a new
 * Overlay, and Anchor is forwarded to that wrapper's PlacementTarget on creation and on every
 * later Anchor change.
 */
using System.Windows;
using System.Windows.Controls;

namespace Jaldanex.Guide.Ui.Controls.Overlay
{
    /// <summary>
    /// A Canvas capable of visualizing an overlay within its bounds.
    /// </summary>
    /// <remarks>
    /// An overlay's bounds are constrained by this overlay canvas.
    /// This class can be thought of as an extended Canvas. As any other Canvas next sibling UI elements
    /// can be placed relative to it, but additionally this OverlayCanvas can render in it an <see cref="Overlay"/>.
    /// </remarks>
    public class OverlayCanvas : Canvas
    {
        /// <summary>
        /// Identifies the <see cref="Overlay"/> dependency proeprty.
        /// </summary>
        public static readonly DependencyProperty OverlayProperty = DependencyProperty.Register("Overlay", typeof(object), typeof(OverlayCanvas), new FrameworkPropertyMetadata(null, OnOverlayChanged));

        /// <summary>
        /// Identifies the <see cref="Anchor"/> dependency proeprty.
        /// </summary>
        public static readonly DependencyProperty AnchorProperty = DependencyProperty.Register("Anchor", typeof(object), typeof(OverlayCanvas), new FrameworkPropertyMetadata(null, OnAnchorChanged));

        /// <summary>
        /// True only while _activeOverlay is a wrapper this canvas built; UpdateAnchor acts only
        /// then, so an Overlay supplied directly keeps its own PlacementTarget.
        /// </summary>
        private bool _isOverlayCreated = false;
        /// <summary>
        /// The overlay child this canvas added; it is removed from Children before any replacement.
        /// </summary>
        private Overlay _activeOverlay = null;

        /// <summary>
        /// Gets or sets the <see cref="Overlay"/> window to display in this canvas.
        /// </summary>
        public object Overlay
        {
            get { return GetValue(OverlayProperty); }
            set { SetValue(OverlayProperty, value); }
        }

        private static void OnOverlayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var owner = (OverlayCanvas)d;
            var oldOverlayObject = e.OldValue;
            var newOverlayObject = owner.Overlay; // work around for XAML time problem, which didn't call "OnOverlayObjectChanged" on startup -> wrong overlay
            owner.OnOverlayChanged(oldOverlayObject, newOverlayObject);
        }

        /// <summary>
        /// Example: setting Overlay to a UserControl removes the old overlay, wraps the control,
        /// applies the current Anchor and adds the wrapper; setting it to null afterwards removes
        /// the wrapper and adds nothing.
        /// </summary>
        protected virtual void OnOverlayChanged(object oldOverlayObject, object newOverlayObject)
        {
            if (_activeOverlay != null)
            {
                Children.Remove(_activeOverlay);

                _activeOverlay = null;
            }

            _isOverlayCreated = false;

            if (newOverlayObject == null)
            {
                return;
            }

            if (newOverlayObject is Overlay overlay)
            {
                _activeOverlay = overlay;
                _isOverlayCreated = false;
            }
            else
            {
                _activeOverlay = new Overlay
                {
                    Content = newOverlayObject
                };

                _isOverlayCreated = true;

                // Anchor may have been set before Overlay, so it is applied now; otherwise the
                // wrapper would have no PlacementTarget until Anchor changed again.
                UpdateAnchor(Anchor);
            }

            Children.Add(_activeOverlay);
        }

        /// <summary>
        /// Gets or sets the anchor UI element on which the <see cref="Overlay"/> window should be defined.
        /// </summary>
        public object Anchor
        {
            get { return GetValue(AnchorProperty); }
            set { SetValue(AnchorProperty, value); }
        }

        private static void OnAnchorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var owner = (OverlayCanvas)d;
            var oldAnchor = e.OldValue;
            var newAnchor = owner.Anchor; // work around for XAML time problem, which didn't call "OnOverlayObjectChanged" on startup -> wrong overlay
            owner.OnAnchorChanged(oldAnchor, newAnchor);
        }

        protected virtual void OnAnchorChanged(object oldAnchor, object newAnchor)
        {
            UpdateAnchor(newAnchor);
        }

        private void UpdateAnchor(object newAnchor)
        {
            if (_isOverlayCreated && _activeOverlay != null)
            {
                // SetCurrentValue changes the effective value without replacing a binding; the
                // anchor must be a UIElement or null, the registered type of PlacementTarget.
                _activeOverlay.SetCurrentValue(Jaldanex.Guide.Ui.Controls.Overlay.Overlay.PlacementTargetProperty, newAnchor);
            }
        }
    }
}
