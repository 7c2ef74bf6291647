using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Session;
using System.Collections.Generic;

namespace Jaldanex.Guide.Studio.Language.ImportExport
{
    public interface ILanguageImportExportService
    {
        /// <summary>
        /// Export the selected languages to a directory via the specified format.
        /// </summary>
        void Export(IEnumerable<ILanguage> exportLanguages, IProjectContext projectContext, string path, ILanguageImportExport languageImportExportFormat);

        /// <summary>
        /// Create a logger whose results can be evaluated after the import.
        /// </summary>
        /// <returns>The logger object.</returns>
        ILanguageImportLogger CreateImportLogger();

        /// <summary>
        /// Import the selected files' data into the given project via the specified format.
        /// </summary>
        void Import(IWriteSession writeSession, IProjectContext projectContext, IReadOnlyCollection<string> filesToImport, ILanguageImportExport languageImportExportFormat, ILanguageImportLogger languageImportLogger);
    }
}
