using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Helpers for sequences and lists.
    /// </summary>
    public static class ListUtils
    {
        public static bool IsEmpty(IEnumerable enumerable)
        {
            return enumerable == null || !enumerable.GetEnumerator().MoveNext();
        }

        public static int Count(IEnumerable enumerable)
        {
            return enumerable.Cast<object>().Count();
        }

        /// <summary>
        /// Disposes every disposable element of the sequence.
        /// </summary>
        public static void DisposeEnumerable(this IEnumerable enumerable)
        {
            if (enumerable == null)
            {
                return;
            }
            foreach (var disposable in enumerable.OfType<IDisposable>().ToList())
            {
                disposable.Dispose();
            }
        }

        /// <summary>
        /// Returns the index of the first element that matches, or -1.
        /// </summary>
        public static int IndexOf<T>(IEnumerable<T> enumerable, Func<T, bool> predicate)
        {
            var index = 0;
            foreach (var item in enumerable)
            {
                if (predicate(item))
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        /// <summary>
        /// Returns the elements and all their descendants, depth first.
        /// </summary>
        public static IEnumerable<T> Flatten<T>(IEnumerable<T> roots, Func<T, IEnumerable<T>> children)
        {
            foreach (var root in roots)
            {
                yield return root;
                foreach (var descendant in Flatten(children(root) ?? Enumerable.Empty<T>(), children))
                {
                    yield return descendant;
                }
            }
        }
    }
}
