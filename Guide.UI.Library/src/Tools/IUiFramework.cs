/*
 * UI framework abstraction: start and stop it, create dispatcher timers, and get the primary
 * screen or the screen that holds a given window or point.
 */
using System.Windows;

namespace Jaldanex.Guide.Ui.Tools
{
    public interface IUiFramework
    {
        void Start();
        void Stop();

        IDispatcherTimer CreateDispatcherTimer();

        IScreen PrimaryScreen { get; }

        IScreen GetScreenFrom(Window window);

        IScreen GetScreenFrom(Point point);
    }
}
