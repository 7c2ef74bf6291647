/*
 * Gathers the Monitor's settings folder, its settings and configuration file names, and its layout
 * file path; SettingsPaths resolves the folder and layout path from the product-name constant.
 */
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Monitor
{
    internal static class ApplicationPaths
    {
        private const string PRODUCT_NAME = "EB GUIDE Monitor";

        public static string SettingsFolder => SettingsPaths.GetSettingsFolder(PRODUCT_NAME);

        public static string SettingsFileName => "monitor_settings.xml";

        public static string MonitorConfigurationFileName => "Monitor.cfg";
        
        public static string LayoutFile => SettingsPaths.GetLayoutPath(PRODUCT_NAME);
    }
}
