/*
 * Lets a ScrollViewer pass mouse-wheel input on to outer elements instead of always consuming it.
 * OnMouseWheel reads the attached HandlesMouseWheelScrolling value from this instance, which
 * defaults to Enabled. Enabled scrolls as usual, Disabled never scrolls, and Auto scrolls only
 * while the content can still move in the wheel's direction. The static constructor keys the
 * default style to this type rather than to ScrollViewer.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MouseWheelEventArgs = System.Windows.Input.MouseWheelEventArgs;

namespace Jaldanex.Guide.Ui.Controls
{
    public class GuideScrollViewer : ScrollViewer
    {
        public static readonly DependencyProperty HandlesMouseWheelScrollingProperty =
            DependencyProperty.RegisterAttached("HandlesMouseWheelScrolling", typeof(MouseWheelScrollingHandling), typeof(GuideScrollViewer),
                new FrameworkPropertyMetadata(MouseWheelScrollingHandling.Enabled));

        static GuideScrollViewer()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GuideScrollViewer), new FrameworkPropertyMetadata(typeof(GuideScrollViewer)));
        }

        public static MouseWheelScrollingHandling GetHandlesMouseWheelScrolling(DependencyObject d)
        {
            return (MouseWheelScrollingHandling)d.GetValue(HandlesMouseWheelScrollingProperty);
        }

        public static void SetHandlesMouseWheelScrolling(DependencyObject d, MouseWheelScrollingHandling value)
        {
            d.SetValue(HandlesMouseWheelScrollingProperty, value);
        }

        /// <summary>
        /// When base is skipped, e.Handled stays false, so the wheel event keeps bubbling and an
        /// enclosing scroller can take it.
        /// </summary>
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            if (IsMouseWheelScrollingEnabled(e))
            {
                base.OnMouseWheel(e);
            }
        }

        private bool IsMouseWheelScrollingEnabled(MouseWheelEventArgs e)
        {
            switch (GetHandlesMouseWheelScrolling(this))
            {
                case MouseWheelScrollingHandling.Enabled:
                    return true;

                case MouseWheelScrollingHandling.Disabled:
                    return false;

                case MouseWheelScrollingHandling.Auto:
                    return ShouldAutoScroll(e);
                
                // An undefined enum value fails in debug builds and falls back to normal
                // scrolling.
                default:
                    Debug.Fail("Unknown mouse wheel scrolling handling");
                    return true;
            }
        }

        private bool ShouldAutoScroll(MouseWheelEventArgs e)
        {
            // in case the scrollbar is not visible, do not handle mouse wheel scrolling
            // note: ScrollBarVisibility.Auto introduces hysteresis for ComputedVerticalScrollBarVisibility
            if (ComputedVerticalScrollBarVisibility != Visibility.Visible)
            {
                return false;
            }

            // A negative Delta is the wheel turned toward the user, which scrolls down. With
            // extent 1000, viewport 400 and offset 600 the content is at the bottom, 600 < 600 is
            // false, and the event passes on.
            var dragsScrollBar = e.Delta < 0;
            if (dragsScrollBar)
            {
                return VerticalOffset < ExtentHeight - ViewportHeight;
            }
            return VerticalOffset > 0;
        }
    }
}
