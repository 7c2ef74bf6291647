/*
 * Registers lifecycle listeners and accepts requests to shut the application down.
 */
namespace Jaldanex.Guide.Module
{
    public interface IApplicationLifecycleManager
    {
        void AddLifecycleListener(IApplicationLifecycleListener listener);
        void RequestShutdown();
    }
}
