using System;
using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Studio.Migration.Utils
{
    public static class ScriptUtils
    {
        /// <summary>
        /// Turns a name into a script identifier: letters, digits and '_', not starting with a digit,
        /// and followed by '_' where it would be a keyword.
        /// </summary>
        public static string GetValidIdentifier(string name, ISet<string> keywords)
        {
            var identifier = new string((name ?? string.Empty).Select(c => char.IsLetterOrDigit(c) && c < 128 ? c : '_').ToArray());
            if (identifier.Length == 0 || char.IsDigit(identifier[0]))
            {
                identifier = "_" + identifier;
            }

            return keywords.Contains(identifier) ? identifier + "_" : identifier;
        }

        /// <summary>The items up to and including the first one that matches.</summary>
        public static IEnumerable<T> TakeUntil<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            foreach (var item in items)
            {
                yield return item;
                if (predicate(item))
                {
                    yield break;
                }
            }
        }
    }
}
