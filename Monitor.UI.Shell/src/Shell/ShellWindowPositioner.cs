/*
 * Stores and reads the main window's bounds in the default WindowPosition settings object.
 * SetPosition records a rectangle only when it overlaps at least one connected display, so bounds
 * lying wholly off-screen are not written. GetPosition rebuilds the rectangle from the stored
 * left, top, width and height.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Jaldanex.Guide.Properties;
using winforms = global::System.Windows.Forms;

namespace Jaldanex.Guide.Monitor.Ui.Shell
{
    [Export(typeof(IShellWindowPositioner))]
    class ShellWindowPositioner : IShellWindowPositioner
    {
        public void SetPosition(Rect windowRectangle)
        {
            if (IsInsideAnyDisplay(windowRectangle))
            {
                WindowPosition positions = Guide.Properties.WindowPosition.Default;
                positions.Top = windowRectangle.Top;
                positions.Left = windowRectangle.Left;
                positions.Height = windowRectangle.Height;
                positions.Width = windowRectangle.Width;
            }
        }

        public Rect GetPosition()
        {
            WindowPosition positions = Guide.Properties.WindowPosition.Default;
            return new Rect(positions.Left, positions.Top, positions.Width, positions.Height);
        }

        private static bool IsInsideAnyDisplay(Rect windowRect)
        {
            var displayRects = winforms.Screen.AllScreens.Select(screen => new Rect(
                screen.Bounds.X,
                screen.Bounds.Y,
                screen.Bounds.Width,
                screen.Bounds.Height));

            // Any overlap is enough. A 300-wide window at left -200 spans -200 to 100, so it
            // overlaps a display starting at 0 and its bounds are accepted.
            return displayRects.Any(windowRect.IntersectsWith);
        }
    }

}
