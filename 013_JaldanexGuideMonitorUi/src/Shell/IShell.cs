using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Ui.Shell
{
    [InheritedExport(typeof(IShell))]
    public interface IShell
    {
        void Startup();
        void Shutdown();
    }
}
