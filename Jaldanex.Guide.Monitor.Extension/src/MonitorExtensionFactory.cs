/*
 * Builds a monitor extension with a fresh container and launcher.
 */
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Monitor.Extension
{
    public static class MonitorExtensionFactory
    {
        public static IMonitorExtension Create()
        {
            return new MonitorExtension(new ExtensionContainer(), new MonitorExtensionLauncher());
        }
    }
}
