/*
 * IScreen over the system's monitor list (Windows Forms' Screen). Bounds and working area are in
 * device pixels; callers convert them with GetTransformFromDevice.
 */
using System.Windows;
using System.Windows.Interop;
using Forms = System.Windows.Forms;

namespace Jaldanex.Guide.Ui.Tools
{
    /// <summary>
    /// Each instance wraps one Forms.Screen. The static members build a new wrapper on every call,
    /// so two wrappers of one monitor are separate objects.
    /// </summary>
    public class WpfScreen : IScreen
    {
        private readonly Forms.Screen _screen;

        private WpfScreen(Forms.Screen screen)
        {
            _screen = screen;
        }

        public static IScreen Primary => new WpfScreen(Forms.Screen.PrimaryScreen);

        public static IScreen GetScreenFrom(Window window)
        {
            // Screen.FromHandle picks the monitor holding the largest part of the window.
            return new WpfScreen(Forms.Screen.FromHandle(new WindowInteropHelper(window).Handle));
        }

        public static IScreen GetScreenFrom(Point point)
        {
            // The casts truncate, so 10.9 becomes 10.
            return new WpfScreen(Forms.Screen.FromPoint(new System.Drawing.Point((int)point.X, (int)point.Y)));
        }

        public Rect DeviceBounds => ToRect(_screen.Bounds);

        public Rect WorkingArea => ToRect(_screen.WorkingArea);

        public bool IsPrimary => _screen.Primary;

        public string DeviceName => _screen.DeviceName;

        /// <summary>
        /// Copies the integer pixel values as they are, without scaling.
        /// </summary>
        private static Rect ToRect(System.Drawing.Rectangle r) => new Rect(r.X, r.Y, r.Width, r.Height);
    }
}
