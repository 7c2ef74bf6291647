using System;
using System.IO;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Per-user folders of a product's settings, under the local application data folder.
    /// </summary>
    internal static class SettingsPaths
    {
        public static string GetSettingsFolder(string productName)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Jaldanex", productName);
        }

        public static string GetLayoutPath(string productName)
        {
            return Path.Combine(GetSettingsFolder(productName), "layout.xml");
        }
    }
}
