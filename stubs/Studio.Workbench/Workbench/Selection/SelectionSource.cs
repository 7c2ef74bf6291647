// Stand-in for the Studio editor (host program, not in this repository): the part a selection comes from,
// named as in DefaultSelectionSources.
using System;

namespace Jaldanex.Guide.Studio.Workbench.Selection
{
    public sealed class SelectionSource : IEquatable<SelectionSource>
    {
        public SelectionSource(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static implicit operator SelectionSource(string name) => name == null ? null : new SelectionSource(name);

        public bool Equals(SelectionSource other) => other is not null && other.Name == Name;

        public override bool Equals(object obj) => Equals(obj as SelectionSource);

        public override int GetHashCode() => Name?.GetHashCode() ?? 0;

        public override string ToString() => Name;

        public static bool operator ==(SelectionSource a, SelectionSource b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(SelectionSource a, SelectionSource b) => !(a == b);
    }
}
