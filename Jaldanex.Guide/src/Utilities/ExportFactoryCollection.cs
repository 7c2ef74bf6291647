using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Provides a helper layer on top of a collection of <see cref="ExportFactory{T}"/> instances.
    /// </summary>
    public class ExportFactoryCollection<TExport>
    {
        private readonly IEnumerable<ExportFactory<TExport>> _exportFactories;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportFactoryCollection{TExport}"/> class.
        /// </summary>
        internal ExportFactoryCollection(IEnumerable<ExportFactory<TExport>> exportFactories)
        {
            _exportFactories = exportFactories;
        }

        /// <summary>
        /// Creates an <see cref="ExportLifetimeContextCollection{TExport}"/>.
        /// </summary>
        /// <returns>The new <see cref="ExportLifetimeContextCollection{TExport}"/> instance.</returns>
        public ExportLifetimeContextCollection<TExport> CreateExports()
        {
            return new ExportLifetimeContextCollection<TExport>(_exportFactories.Select(f => f.CreateExport()).ToList());
        }
    }

    /// <summary>
    /// Provides factory methods for creating the <see cref="ExportFactoryCollection{TExport}"/>.
    /// </summary>
    public static class ExportFactoryCollection
    {
        /// <summary>
        /// Creates an <see cref="ExportFactoryCollection{TExport}"/> from the specified factories.
        /// </summary>
        /// <typeparam name="TExport">The export type.</typeparam>
        /// <param name="exportFactories">The export factories.</param>
        /// <returns>An <see cref="ExportFactoryCollection{TExport}"/>.</returns>
        public static ExportFactoryCollection<TExport> FromImports<TExport>(IEnumerable<ExportFactory<TExport>> exportFactories)
        {
            return new ExportFactoryCollection<TExport>(exportFactories);
        }
    }
}
