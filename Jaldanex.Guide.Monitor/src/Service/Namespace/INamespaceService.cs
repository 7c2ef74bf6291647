using Jaldanex.Guide.Monitor.Model;
using System.Collections.Generic;

namespace Jaldanex.Guide.Monitor.Service.Namespace
{
    /// <summary>
    /// Service for accessing <see cref="Namespace"/>s inside the <see cref="Model"/>.
    /// </summary>
    public interface INamespaceService
    {
        /// <summary>
        /// Gets the root namespace of the <see cref="Model"/>.
        /// </summary>
        Model.Namespace GetRootNamespace();

        /// <summary>
        /// Gets the namespace with the specified ID.
        /// </summary>
        /// <param name="id">Unique ID of the namespace</param>
        /// <returns> The namespace with the given ID or null.
        /// </returns>
        Model.Namespace GetNamespace(string id);

        /// <summary>
        /// Finds a namespace by its namespace path relative to the model's root namespace.
        /// </summary>
        /// <param name="namespacePath">Ordered list of namespace IDs representing the path. For each item in the list access <see cref="Model.Namespace.Id"/>.</param>
        /// <returns>The namespace at the given path or null</returns>
        Model.Namespace FindNamespace(IEnumerable<string> namespacePath);

        /// <summary>
        /// Gets  the path of the given namespace relative to the model's root namespace, which is not part of the path.
        /// </summary>
        IEnumerable<Model.Namespace> GetNamespacePath(Model.Namespace @namespace);
    }
}
