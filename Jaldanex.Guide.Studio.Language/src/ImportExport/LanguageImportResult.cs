/*
 * Pairs the logger from one import with a log file name.
 */
namespace Jaldanex.Guide.Studio.Language.ImportExport
{
    public class LanguageImportResult
    {
        public ILanguageImportLogger Logger { get; set; }

        public string LogFileName { get; set; }
    }
}
