using Jaldanex.Guide.Launcher;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Monitor.Launcher
{
    /// <summary>
    /// Starts the Monitor with its window: composes the modules of the application and lib folders and
    /// runs until the window requests the shutdown.
    /// </summary>
    internal class GuiLauncher : LauncherBase
    {
        public GuiLauncher() : base(ExecutionMode.Gui)
        {
        }
    }
}
