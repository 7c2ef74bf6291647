/*
 * Splits a dotted-style name, given as separate parts, into a final item name and the namespace
 * path before it.
 */
using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Monitor.Scripting.MonitorContext
{
    public class QualifiedIdentifier
    {
        public string ItemName { get; }

        public IEnumerable<string> NamespacePath { get; }

        public QualifiedIdentifier(params string[] name)
        {
            // Example: ("a", "b", "c") gives ItemName "c" and NamespacePath ["a", "b"]. No
            // arguments give an empty ItemName.
            ItemName = name.Length > 0 ? name.Last() : string.Empty;
            // Take with a count of 0 or -1 yields nothing. The query is deferred over the caller's
            // array, so later edits to that array show up in NamespacePath.
            NamespacePath = name.Take(name.Length - 1);
        }

        public static implicit operator QualifiedIdentifier(string itemName)
        {
            return new QualifiedIdentifier(itemName);
        }
    }
}
