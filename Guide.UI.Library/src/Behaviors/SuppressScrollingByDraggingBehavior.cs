/*
 * Tracks whether the left mouse button is held over the element. While it is held, every mouse
 * move releases mouse capture, so a drag can't keep the element capturing input. Preview events
 * set the flag before child elements handle the press or release.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Jaldanex.Guide.Ui.Behaviors
{
    /// <summary>
    ///     Behavior that suppresses scrolling by dragging with the left mouse button
    /// </summary>
    public class SuppressScrollingByDraggingBehavior : Behavior<UIElement>
    {
        #region Fields

        /// <summary>
        /// Changed only by a left press or release on this element, so a release outside it leaves
        /// the flag true until the next release here.
        /// </summary>
        private bool _isMousePressed;

        #endregion

        #region Life Cycle

        /// <summary>
        ///     Ensures initialization of control.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
            AssociatedObject.PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
            AssociatedObject.PreviewMouseMove += OnPreviewMouseMove;
        }

        /// <summary>
        /// Ensures de-initialization.
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
            AssociatedObject.PreviewMouseLeftButtonUp -= OnPreviewMouseLeftButtonUp;
            AssociatedObject.PreviewMouseMove -= OnPreviewMouseMove;
        }

        #endregion

        #region Interactions

        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _isMousePressed = true;
        }

        private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _isMousePressed = false;
        }

        private void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if(_isMousePressed)
            {
                // Runs on every move while the button is held, not once per press.
                AssociatedObject.ReleaseMouseCapture();
            }
        }

        #endregion
    }
}
