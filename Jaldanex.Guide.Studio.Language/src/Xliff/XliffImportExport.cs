/*
 * Exposes the XLIFF 1.2 reader and writer as a format plugin exported for composition as
 * ILanguageImportExport. The constructor hands the injected file service to a new exporter and
 * importer, and Export and Import simply forward to them.
 */
using Jaldanex.Guide.Studio.Language.ImportExport;
using Jaldanex.Guide.Studio.Language.Model;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Language.Xliff
{
    /// <summary>
    /// XliffImportExport used to import and export translations from and to XLIFF 1.2 formats
    /// </summary>
    [Export(typeof(ILanguageImportExport))]
    public class XliffImportExport : ILanguageImportExport
    {
        private readonly IFileService _fileService;
        private readonly XliffExporter _xliffExporter;
        private readonly XliffImporter _xliffImporter;

        [ImportingConstructor]
        public XliffImportExport(IFileService fileService)
        {
            _fileService = fileService;
            _xliffExporter = new XliffExporter(fileService);
            _xliffImporter = new XliffImporter(fileService);
        }

        public string Format => "XLIFF 1.2";
        /// <summary>
        /// A wildcard filter pattern rather than a bare extension.
        /// </summary>
        public string[] FileExtensions => new[] { "*.xliff" };

        public void Export(TranslationModel translation, string path)
        {
            _xliffExporter.Export(translation, path);
        }

        public void Import(TranslationModel translation, IReadOnlyCollection<string> filesToImport, ILanguageImportLogger importLogger)
        {
            _xliffImporter.Import(translation, filesToImport, importLogger);
        }
    }
}
