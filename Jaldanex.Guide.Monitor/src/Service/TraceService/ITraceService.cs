/*
 * Exposes one call, EnableTraces, taking no arguments and returning nothing.
 */
namespace Jaldanex.Guide.Monitor.Service.TraceService
{
    public interface ITraceService
    {
        void EnableTraces();
    }
}
