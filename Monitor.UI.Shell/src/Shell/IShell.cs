/*
 * Contract for starting up and shutting down the application shell.
 */
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Ui.Shell
{
    public interface IShell
    {
        void Startup();
        void Shutdown();
    }
}
