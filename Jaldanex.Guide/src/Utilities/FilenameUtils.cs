using System.IO;
using System.Text.RegularExpressions;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Provides helper functions for processing filenames or paths.
    /// </summary>
    public static class FilenameUtils
    {
        private static readonly Regex InvalidCharRegex = new Regex($"[{Regex.Escape(new string(Path.GetInvalidFileNameChars()))}]");

        /// <summary>
        /// Replaces invalid characters in a file name or path.
        /// </summary>
        /// <param name="fileName">The invalid file name or path.</param>
        /// <param name="replacement">The replacement string.</param>
        /// <returns>The sanitized string.</returns>
        public static string ReplaceInvalidChars(string fileName, string replacement)
        {
            return InvalidCharRegex.Replace(fileName, replacement);
        }
    }
}
