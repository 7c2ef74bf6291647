/*
 * Entry point, exported through MEF, for exporting and importing languages. Every ITranslatable
 * export is collected here. On each call they are turned into a lookup keyed by type name. That
 * lookup and the project context go to a new LanguageExporter or LanguageImporter, which carries
 * out the single run.
 */
using Jaldanex.Guide.Studio.Language.ImportExport;
using Jaldanex.Guide.Studio.Language.Model;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Session;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace Jaldanex.Guide.Studio.Language.ImportExport
{
    [Export(typeof(ILanguageImportExportService))]
    internal class LanguageImportExportService : ILanguageImportExportService
    {
        /// <summary>
        /// With AllowRecomposition the set of translators may change after composition. The lookup
        /// is rebuilt on every call, so each run sees the current set.
        /// </summary>
        [ImportMany(AllowRecomposition = true)]
        public IEnumerable<System.Lazy<ITranslatable, ITranslatorExportMetadata>> Translators { get; set; }

        /// <summary>
        /// Reading Value creates every lazy translator. ToDictionary throws ArgumentException if
        /// two translators declare the same TypeName.
        /// </summary>
        private Dictionary<string, ITranslatable> GetTranslateablesByType()
        {
            var translateablesByType = Translators.ToDictionary(translator => translator.Metadata.TypeName, translator => translator.Value);
            return translateablesByType;
        }

        public void Export(IEnumerable<ILanguage> exportLanguages, IProjectContext projectContext, string path, ILanguageImportExport languageImportExportFormat)
        {
            var translateablesByType = GetTranslateablesByType();
            var exporter = new LanguageExporter(translateablesByType, projectContext);
            exporter.Export(exportLanguages, path, languageImportExportFormat);
        }

        /// <summary>
        /// Each call returns a new logger, so one import's results never mix with another's. Pass
        /// it to Import and read it after the import.
        /// </summary>
        public ILanguageImportLogger CreateImportLogger()
        {
            return new LanguageImportLogger();
        }

        public void Import(IWriteSession writeSession, IProjectContext projectContext, IReadOnlyCollection<string> filesToImport, ILanguageImportExport languageImportExportFormat, ILanguageImportLogger languageImportLogger)
        {
            var translateablesByType = GetTranslateablesByType();
            var importer = new LanguageImporter(translateablesByType, projectContext, languageImportLogger);
            importer.Import(writeSession, filesToImport, languageImportExportFormat);
        }
    }
}
