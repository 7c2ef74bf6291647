/*
 * Scrolls a ScrollViewer when the bound Zoom value changes, so the content near the mouse stays in
 * reach. It reads the pointer position relative to ZoomedElement, or relative to the scroll viewer
 * itself when none is set. It then scales that point by the new zoom and scrolls to the
 * difference. Nothing happens while the pointer is outside the scroll viewer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Jaldanex.Guide.Ui.Behaviors.Zoom
{
    public class ZoomOnMouseBehavior : Behavior<ScrollViewer>
    {
        public static readonly DependencyProperty ZoomedElementProperty =
            DependencyProperty.Register(nameof(ZoomedElement), typeof(IInputElement), typeof(ZoomOnMouseBehavior));

        public IInputElement ZoomedElement
        {
            get { return (IInputElement)this.GetValue(ZoomedElementProperty); }
            set { this.SetValue(ZoomedElementProperty, value); }
        }

        public static readonly DependencyProperty ZoomProperty =
            DependencyProperty.Register(nameof(Zoom), typeof(double), typeof(ZoomOnMouseBehavior), new PropertyMetadata(Double.NaN, OnZoomChanged));

        public double Zoom
        {
            get { return (double)this.GetValue(ZoomProperty); }
            set { this.SetValue(ZoomProperty, value); }
        }

        private static void OnZoomChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            if (o is ZoomOnMouseBehavior behavior)
            {
                behavior.OnZoomChanged(args);
            }
        }

        private void OnZoomChanged(DependencyPropertyChangedEventArgs args)
        {
            var newZoom = (double)args.NewValue;

            if (!IsValidZoom(newZoom))
            {
                return;
            }

            // Returns early unless Tools.MouseEventHelper reports the pointer over the scroll
            // viewer, so zoom changes made from elsewhere leave the scroll position alone.
            if (!Tools.MouseEventHelper.Instance.IsMouseOver(this.AssociatedObject))
            {
                return;
            }

            var position = Tools.MouseEventHelper.Instance.GetPosition(this.ZoomedElement ?? this.AssociatedObject);
            // For example, a pointer at (100, 50) with zoom 2 gives (200, 100), so diff is (100,
            // 50); at zoom 1 diff is (0, 0).
            var newPosition = new Point(position.X * newZoom, position.Y * newZoom);
            var diff = newPosition - position;

            // The diff is applied as an absolute offset rather than added to the current one.
            this.AssociatedObject.ScrollToHorizontalOffset(diff.X);
            this.AssociatedObject.ScrollToVerticalOffset(diff.Y);
        }

        private static bool IsValidZoom(double value)
        {
            if (Double.IsNaN(value))
            {
                return false;
            }

            return
                    !Double.IsInfinity(value);
        }
    }
}
