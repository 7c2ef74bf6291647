namespace Jaldanex.Guide.Monitor.Scripting.MonitorContext
{
    /// <summary>
    /// Interface of the monitor context creator.
    /// </summary>
    public interface IMonitorContextInternal : IMonitorContext
    {
        /// <summary>
        /// Request for a cancellation.
        /// </summary>
        void RequestCancellation();
    }
}
