/*
 * Internal contract for setting and reading the shell window's rectangle.
 */
using System.Windows;

namespace Jaldanex.Guide.Monitor.Ui.Shell
{
    internal interface IShellWindowPositioner
    {
        void SetPosition(Rect windowRectangle);

        Rect GetPosition();
    }
}
