/*
 * Loads a project file into an object database view by choosing, among all imported load
 * persistences, the single one whose CanHandleVersion accepts the stored application version, then
 * handing the read to it. Finding no handler and finding more than one both surface as
 * PersistenceLoadException.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Persistence.Load
{
    [Export(typeof(ILegacyLoadService))]
    internal class LegacyLoadService : ILegacyLoadService
    {
        private readonly IEnumerable<IPersistenceServiceLoad> _loadPersistences;

        [ImportingConstructor]
        public LegacyLoadService([ImportMany] IEnumerable<IPersistenceServiceLoad> loadPersistences)
        {
            _loadPersistences = loadPersistences;
        }

        public void Load(IObjectDatabaseView view, string projectFile, ApplicationVersion storedVersion)
        {
            var loadPersistence = GetLoadPersistence(storedVersion);
            loadPersistence.Load(view, projectFile);
        }

        /// <summary>
        /// SingleOrDefault yields null when nothing matches and throws InvalidOperationException
        /// when two or more match. Both cases become a PersistenceLoadException with a message
        /// naming the version; the ambiguous case keeps the original exception as its inner
        /// exception.
        /// </summary>
        private IPersistenceServiceLoad GetLoadPersistence(ApplicationVersion version)
        {
            try
            {
                var loadPersistence = _loadPersistences.SingleOrDefault(p => p.CanHandleVersion(version));
                if (loadPersistence == null)
                {
                    throw new PersistenceLoadException(
                        string.Format(Resources.UnsupportedFileFormatVersion, version), null);
                }

                return loadPersistence;
            }
            catch (System.InvalidOperationException ex)
            {
                throw new PersistenceLoadException(string.Format(Resources.AmbiguousFileFormatHandler, version), ex);
            }
        }
    }
}
