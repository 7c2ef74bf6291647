using System;
using System.IO;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Provides information related to Guide.
    /// </summary>
    public static class GuideApplicationInfo
    {
        public static string GetApplicationFolder()
        {
            var fileName = AppDomain.CurrentDomain.BaseDirectory;
            var ub = new UriBuilder(fileName);
            var uri = Uri.UnescapeDataString(ub.Path);
            var folder = Path.GetFullPath(uri);
            return folder;
        }
    }
}
