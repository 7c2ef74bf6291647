/*
 * Builds colon-separated namespace paths from a trail of namespaces, skipping leading entries with
 * empty names.
 */
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Monitor.Model;

namespace Jaldanex.Guide.Monitor.Utilities
{
    public static class NamespaceUtility
    {
        public static string GetNamespacePathString(IEnumerable<Namespace> namespaceTrail)
        {
            // Only leading empty names are skipped: ["", "A", "B"] gives "A:B", but ["A", "", "B"]
            // gives "A::B".
            var namespaces = namespaceTrail
                .Select(ns => ns.Name)
                .SkipWhile(string.IsNullOrEmpty);

            return string.Join(":", namespaces);
        }

        public static string GetNamespacePathStringToItem(IEnumerable<Namespace> namespaceTrail, string objectName)
        {
            var namespacePathString = GetNamespacePathString(namespaceTrail);

            // With no named namespaces, the item name is returned alone, without a leading colon.
            return string.IsNullOrEmpty(namespacePathString) ? objectName : string.Join(":", namespacePathString, objectName);
        }
    }
}
