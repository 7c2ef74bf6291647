/*
 * Mirrors its ScrollBarVisibility property onto the Visibility of the element it is attached to.
 * The value is pushed once when the behavior attaches and again on every change of the property,
 * each time queued on the element's dispatcher. Changes made while detached are not lost, because
 * attaching reapplies the current value.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace Jaldanex.Guide.Ui.Docking
{
    internal class EditorListVisibilityBehavior : Behavior<UIElement>
    {
        #region Properties

        /// <summary>
        /// Defaults to Visible; any Visibility value, Collapsed included, is copied unchanged.
        /// </summary>
        public Visibility ScrollBarVisibility
        {
            get { return (Visibility)GetValue(ScrollBarVisibilityProperty); }
            set { SetValue(ScrollBarVisibilityProperty, value); }
        }

        #endregion

        #region Dependency properties

        /// <summary>
        ///     The <see cref="ScrollBarVisibility" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollBarVisibilityProperty =
            DependencyProperty.Register(nameof(ScrollBarVisibility), typeof(Visibility),
                typeof(EditorListVisibilityBehavior),
                new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.None,
                    OnScrollBarVisibilityChanged));

        #endregion

        #region Event handling

        /// <summary>
        ///     Called when the <see cref="ScrollBarVisibility" /> property has been changed.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The event data.</param>
        private static void OnScrollBarVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is registered only for this type, so the cast always holds.
            var behavior = (EditorListVisibilityBehavior)d;
            behavior.OnScrollBarVisibilityChanged();
        }

        /// <summary>
        ///     Updates the visibility of the content control.
        /// </summary>
        private void OnScrollBarVisibilityChanged()
        {
            UpdateVisibility();
        }

        #endregion

        #region Behavior<..>

        /// <summary>
        ///     Handles the attaching the behavior to the associated object.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            // Applies a value that was bound or set before attaching.
            UpdateVisibility();
        }

        #endregion

        #region Helpers

        private void UpdateVisibility()
        {
            var associatedObject = AssociatedObject;
            if (associatedObject == null)
            {
                // No element yet; OnAttached picks up the value later.
                return;
            }
            // The lambda reads ScrollBarVisibility when the queued work runs, so several quick
            // changes all end with the latest value. The assignment happens after the current
            // dispatcher work rather than synchronously.
            associatedObject.Dispatcher.InvokeAsync(() => associatedObject.Visibility = ScrollBarVisibility);
        }

        #endregion
    }
}
