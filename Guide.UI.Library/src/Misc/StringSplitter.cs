/*
 * Splits a text into an ordered sequence of plain and filter segments for highlighting search
 * hits. All filter words are escaped and joined into one case-insensitive alternation. The text
 * before, between and after the matches becomes plain segments, so concatenating all segment texts
 * gives back the input text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Jaldanex.Guide.Ui.Misc
{
    public static class StringSplitter
    {
        #region Methods

        /// <summary>
        /// Lazy iterator, so nothing runs until enumeration. Example: "Hello World" with filter "o"
        /// yields Text "Hell", Filter "o", Text " W", Filter "o", Text "rld".
        /// </summary>
        public static IEnumerable<StringSegment> SplitTextByFilters(string text, IReadOnlyList<string> filterParts)
        {
            // Start of the part of the text not yet emitted.
            var lastIndex = 0;
            if (IsFilterQueryEmpty(filterParts))
            {
                // With no usable filter, the whole text comes back as one Text segment, which is
                // empty for null text.
                yield return StringSegment.FromText(GetTextForRestOfString(text, lastIndex));
                yield break;
            }

            var matches = GetQueryMatches(text, filterParts);
            
            foreach (Match match in matches)
            {
                var textInFrontOfMatch = GetTextInFrontOfMatch(text, lastIndex, match);
                // A match at the start or directly after another match leaves an empty gap, which
                // is dropped.
                if (!string.IsNullOrEmpty(textInFrontOfMatch))
                {
                    yield return StringSegment.FromText(textInFrontOfMatch);
                }

                // Taken from the text, not from the filter, so the original casing survives:
                // filter "o" on "HellO" yields "O".
                yield return StringSegment.FromFilter(GetTextForMatch(text, match));
                lastIndex = match.Index + match.Length;
            }

            // Always emitted, even when empty; for example, "ab" with filter "b" ends with an
            // empty Text segment.
            yield return StringSegment.FromText(GetTextForRestOfString(text, lastIndex));
        }

        private static bool IsFilterQueryEmpty(IEnumerable<string> parts)
        {
            return parts == null || parts.All(string.IsNullOrEmpty);
        }

        #endregion

        #region Helpers

        private static string GetTextForRestOfString(string text, int offset)
        {
            return GetSubstring(text, offset, (text?.Length ?? 0) - offset);
        }

        private static string GetTextForMatch(string text, Match match)
        {
            return GetSubstring(text, match.Index, match.Length);
        }

        private static string GetTextInFrontOfMatch(string text, int offset, Match match)
        {
            return GetSubstring(text, offset, match.Index - offset);
        }

        private static string GetSubstring(string input, int offset, int length)
        {
            // Null or empty input yields an empty string, so null text needs no separate range
            // handling.
            return string.IsNullOrEmpty(input) == false ? input.Substring(offset, length) : string.Empty;
        }

        private static MatchCollection GetQueryMatches(string text, IEnumerable<string> filterParts)
        {
            // Escaping makes characters such as "." or "(" match literally instead of acting as
            // regex syntax.
            var escapedFilters = filterParts.Where(part => !string.IsNullOrEmpty(part)).Select(Regex.Escape);
            var joinedParts = string.Join("|", escapedFilters);
            var matches = Regex.Matches(text ?? string.Empty, joinedParts, RegexOptions.IgnoreCase);
            return matches;
        }

        #endregion
    }
}
