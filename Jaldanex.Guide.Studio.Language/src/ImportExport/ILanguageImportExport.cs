/*
 * Defines one file format for translations. Export writes a filled translation model to a path.
 * Import fills a model from files and reports each problem to a logger.
 */
using Jaldanex.Guide.Studio.Language.Model;
using System.Collections.Generic;

namespace Jaldanex.Guide.Studio.Language.ImportExport
{
    public interface ILanguageImportExport
    {
        string Format { get; }
        string[] FileExtensions { get; }
        void Export(TranslationModel translation, string path);
        void Import(TranslationModel translation, IReadOnlyCollection<string> filesToImport, ILanguageImportLogger importLogger);
    }
}
