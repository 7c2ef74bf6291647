/*
 * Collects the results of one language import, file by file. StartImport receives the file list.
 * Each Log method records one problem against a file name, sometimes with a datapool or
 * translation item and a detail text. Afterwards the results can be read back as failed and
 * successful file lists, or written to a stream.
 */
using Jaldanex.Guide.Studio.Language.Model;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using System.Collections.Generic;
using System.IO;

namespace Jaldanex.Guide.Studio.Language.ImportExport
{
    public interface ILanguageImportLogger
    {
        void StartImport(IEnumerable<string> importFiles);

        void LogInvalidFileFormat(string importFile, string detailedMessage = null);

        void LogInvalidToolVersion(string importFile, string importToolVersion);

        void LogInvalidProjectId(string importFile, string importProjectId);

        void LogMissingDatapoolItem(string importFile, TranslationItem translationItem);

        void LogDatapoolItemNotLanguageDependent(string importFile, IDpItem datapoolItem);

        void LogDatapoolItemIsNotTranslatable(string fileName, IDpItem datapoolItem);

        void LogDatapoolImportError(string fileName, IDpItem datapoolItem, string detailedMessage);

        void WriteToStream(Stream stream);

        /// <summary>
        /// These two lists are filled from the Log calls made since StartImport.
        /// </summary>
        IEnumerable<string> GetFailedImportFiles();

        IEnumerable<string> GetSuccessfulImportFiles();

        void LogInvalidLanguage(string fileName, string languageId, string languageLocale);
        void LogInvalidFileToImport(string fileName, string detailedMessage = null);
    }
}
