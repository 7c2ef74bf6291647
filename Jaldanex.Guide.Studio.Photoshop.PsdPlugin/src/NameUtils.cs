/*
 * Helpers the importer calls from Jaldanex.Guide.Utilities that the shared core does not hold.
 */
using System;
using System.Collections.Generic;

namespace Jaldanex.Guide.Utilities
{
    internal static class UniqueNameUtils
    {
        /// <summary>
        /// Returns name if no existing name equals it (ignoring case), else name_1, name_2, ...
        /// </summary>
        public static string FindUniqueName(string name, IEnumerable<string> existingNames)
        {
            var existing = new HashSet<string>(existingNames, StringComparer.OrdinalIgnoreCase);
            string candidate = name;
            for (int i = 1; existing.Contains(candidate); i++)
            {
                candidate = name + "_" + i;
            }
            return candidate;
        }
    }

    internal static class StringExtensions
    {
        /// <summary>
        /// Cuts the text to at most maxLength characters.
        /// </summary>
        public static string Truncate(this string text, int maxLength)
        {
            return text == null || text.Length <= maxLength ? text : text.Substring(0, maxLength);
        }
    }
}
