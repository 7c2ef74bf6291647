using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Monitor.Model
{
    /// <summary>
    /// Represents a Guide namespace.
    /// </summary>
    public class Namespace
    {
        /// <summary>
        /// Namespace constructor.
        /// </summary>
        /// <param name="name">The name of the namespace.</param>
        /// <param name="id">The identifier for the namespace.</param>
        /// <param name="children">List of child <see cref="Namespace"/> objects.</param>
        public Namespace(string name, string id, IEnumerable<Namespace> children)
        {
            Name = name;
            Id = id;
            Children = children;
        }

        /// <summary>
        /// Namespace constructor.
        /// </summary>
        /// <param name="name">The name of the namespace.</param>
        /// <param name="id">The id for the namespace.</param>
        public Namespace(string name, string id) : this(name, id, Enumerable.Empty<Namespace>())
        {
        }

        /// <summary>
        /// Gets the name of the namespace.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the identifier for the namespace.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Gets the child <see cref="Namespace"/> objects.
        /// </summary>
        public IEnumerable<Namespace> Children { get; }
    }
}
