using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Provides a single instance of multiple <see cref="ExportLifetimeContext{T}"/>.
    /// </summary>
    public class ExportLifetimeContextCollection<TExport> : IDisposable
    {
        private readonly IEnumerable<ExportLifetimeContext<TExport>> _exportLifetimeContexts;

        /// <summary>
        /// Gets the exports.
        /// </summary>
        public IEnumerable<TExport> Values
        {
            get { return _exportLifetimeContexts.Select(c => c.Value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportLifetimeContextCollection{TExport}"/> class.
        /// </summary>
        /// <param name="exportLifetimeContexts">The export lifetime contexts.</param>
        public ExportLifetimeContextCollection(IEnumerable<ExportLifetimeContext<TExport>> exportLifetimeContexts)
        {
            _exportLifetimeContexts = exportLifetimeContexts;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            foreach (var context in _exportLifetimeContexts)
            {
                context.Dispose();
            }
        }
    }
}
