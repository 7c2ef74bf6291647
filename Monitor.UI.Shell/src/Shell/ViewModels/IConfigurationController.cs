/*
 * Internal contract for loading the monitor configuration and reloading the recent-configurations
 * list.
 */
namespace Jaldanex.Guide.Monitor.Ui.Shell.ViewModels
{
    internal interface IConfigurationController
    {
        void LoadMonitorConfiguration();
        void ReloadRecentConfigurations();
    }
}
