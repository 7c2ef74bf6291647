/*
 * Returns the current AppDomain's base directory, passed through Path.GetFullPath so callers get
 * it in absolute, normalized form.
 */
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
            var folder = Path.GetFullPath(fileName);
            return folder;
        }
    }
}
