/*
 * Contract a host uses to run the monitor in its own process. After starting it, the host can load
 * a model, connect, and reach the composed services.
 */
using System.IO;
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Scripting.MonitorContext;

namespace Jaldanex.Guide.Monitor.Extension
{
    public interface IMonitorExtension
    {
        bool StartMonitor(string libPath = null, int timeout = -1);
        void ShutdownMonitor();
        void LoadModel(string monitorCfg);
        Task Connect(string ip, int port, string modelId);
        IMonitorContext GetMonitorContext(TextWriter outputWriter);
        Model.Model GetModel();
        T GetService<T>();
    }
}
