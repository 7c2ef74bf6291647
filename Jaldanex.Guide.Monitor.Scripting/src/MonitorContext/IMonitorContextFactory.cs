using Jaldanex.Guide.Monitor.Scripting.Output;

namespace Jaldanex.Guide.Monitor.Scripting.MonitorContext
{
    /// <summary>
    /// Interface of the monitor context Factory.
    /// </summary>
    public interface IMonitorContextFactory
    {
        /// <summary>
        /// Creates a new monitor context that logs through the given logger.
        /// </summary>
        IMonitorContextInternal CreateMonitorContext(IScriptLogger scriptLogger);
    }
}
