/*
 * A Thumb that turns its own drag movement into Overlay.Resize calls on the bound overlay,
 * choosing the edge from the thumb's own alignment.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Jaldanex.Guide.Ui.Controls.Overlay
{
    internal class ResizeOverlayThumb : Thumb
    {
        public static readonly DependencyProperty OverlayProperty = DependencyProperty.Register("Overlay", typeof(Overlay), typeof(ResizeOverlayThumb), new FrameworkPropertyMetadata(null));

        public Overlay Overlay
        {
            get { return (Overlay)GetValue(OverlayProperty); }
            set { SetValue(OverlayProperty, value); }
        }

        public ResizeOverlayThumb()
        {
            DragDelta += OnDragDelta;
        }

        private void OnDragDelta(object sender, DragDeltaEventArgs e)
        {
            // Marked handled even when no overlay is set, so the drag event stops here.
            e.Handled = true;

            var overlay = Overlay;

            if (overlay == null)
            {
                return;
            }

            // Both axes are checked, so a corner thumb aligned Bottom and Left makes two calls,
            // Bottom with VerticalChange and Left with HorizontalChange; Center or Stretch
            // alignment makes no call for that axis.
            switch (VerticalAlignment)
            {
                case VerticalAlignment.Top: overlay.Resize(Jaldanex.Guide.Ui.Controls.Overlay.Overlay.ResizeMode.Top, e.VerticalChange); break;
                case VerticalAlignment.Bottom: overlay.Resize(Jaldanex.Guide.Ui.Controls.Overlay.Overlay.ResizeMode.Bottom, e.VerticalChange); break;
            }

            switch (HorizontalAlignment)
            {
                case HorizontalAlignment.Left: overlay.Resize(Jaldanex.Guide.Ui.Controls.Overlay.Overlay.ResizeMode.Left, e.HorizontalChange); break;
                case HorizontalAlignment.Right: overlay.Resize(Jaldanex.Guide.Ui.Controls.Overlay.Overlay.ResizeMode.Right, e.HorizontalChange); break;
            }
        }
    }
}
