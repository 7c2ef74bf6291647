/*
 * Small helpers: event raising that tolerates null handlers, emptiness checks and bulk changes for
 * collections, a completed task, and float formatting that does not depend on the culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Raises events where they have handlers.
    /// </summary>
    public static class EventHandlerExtensions
    {
        public static void Raise(this EventHandler handler, object sender, EventArgs args)
        {
            // A null handler means there are no subscribers, so raising the event then does
            // nothing.
            handler?.Invoke(sender, args);
        }

        public static void Raise<T>(this EventHandler<T> handler, object sender, T args)
        {
            handler?.Invoke(sender, args);
        }
    }

    /// <summary>
    /// Helpers for strings and collections.
    /// </summary>
    public static class CollectionExtensions
    {
        public static bool IsEmpty(this string text)
        {
            // A null string counts as empty here, unlike the sequence overload below, where Any
            // throws on null.
            return string.IsNullOrEmpty(text);
        }

        public static bool IsEmpty<T>(this IEnumerable<T> enumerable)
        {
            return !enumerable.Any();
        }

        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            // The items are copied first, so the source may be the collection itself, or a query
            // over it, without breaking the enumeration.
            foreach (var item in items.ToList())
            {
                collection.Add(item);
            }
        }

        public static void InsertRange<T>(this IList<T> list, int index, IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
            {
                // index++ keeps the items in their order: with index 2 and items a, b, the list
                // gets a at 2 and b at 3.
                list.Insert(index++, item);
            }
        }

        public static void RemoveRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
            {
                collection.Remove(item);
            }
        }
    }

    public static class TaskUtilities
    {
        public static Task CompletedTask { get; } = Task.FromResult(0);
    }

    public static class FloatFormatter
    {
        /// <summary>
        /// Formats a float with the fewest digits that read back to the same value, independent of the culture.
        /// </summary>
        public static string ConvertToFormattedString(this float value)
        {
            // "R" gives a string that reads back to the same float, and InvariantCulture writes a
            // dot as the decimal separator, so 0.1f gives "0.1".
            return value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
