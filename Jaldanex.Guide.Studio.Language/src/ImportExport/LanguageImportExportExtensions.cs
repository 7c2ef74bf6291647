/*
 * Runs a language import through a service and writes the resulting log into a new file next to
 * the imported files. ImportLanguages creates a logger from the service and passes it to the
 * service's Import together with the format plugin. It then saves the logger's contents to a new
 * file and returns both the logger and that file's path. GetImportLogFilePath builds the path from
 * the first file's folder and a timestamped name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Language.ImportExport
{
    public static class LanguageImportExportExtensions
    {
        /// <summary>
        /// Imports the language files using the given service.
        /// </summary>
        /// <param name="service">The service implementation to use.</param>
        /// <param name="session">The session.</param>
        /// <param name="languageImportExport">Import/export format plugin</param>
        /// <param name="projectContext">The project context.</param>
        /// <param name="fileService">The file service</param>
        /// <param name="filesToImport">The language files to import.</param>
        public static LanguageImportResult ImportLanguages(this ILanguageImportExportService service, IWriteSession session, ILanguageImportExport languageImportExport, IProjectContext projectContext, IFileService fileService, IReadOnlyCollection<string> filesToImport)
        {
            // The same logger instance collects messages during Import and is then written out and
            // returned, so it has to exist before the import runs.
            ILanguageImportLogger languageImportLogger = service.CreateImportLogger();
            service.Import(session, projectContext, filesToImport, languageImportExport, languageImportLogger);

            // Runs after Import so every collected message lands in the file; an empty
            // filesToImport makes First throw in the helper.
            string importLogFilePath = GetImportLogFilePath(fileService, filesToImport);
            // The using block disposes the stream once the log has been written.
            using (Stream fileStream = fileService.CreateNewFileStream(importLogFilePath))
            {
                languageImportLogger.WriteToStream(fileStream);
            }

            return new LanguageImportResult
            {
                Logger = languageImportLogger,
                LogFileName = importLogFilePath
            };
        }

        private static string GetImportLogFilePath(IFileService fileService, IReadOnlyCollection<string> filesToImport)
        {
            // The log goes into the folder of the first file only, even when the files come from
            // several folders.
            string folder = Path.GetDirectoryName(filesToImport.First());

            // The stamp runs month, day, year, hours, minutes, seconds and milliseconds joined by
            // underscores; the invariant culture keeps digits and separators independent of user
            // settings.
            string logName = "LanguageImportLog_" +
                             DateTime.Now.ToString("MM_dd_yyyy_HH_mm_ss_fff", CultureInfo.InvariantCulture) +
                             ".txt";

            // Only the bare name is cleaned, before the folder is joined, so the folder's
            // separators are left alone.
            string validFileName = fileService.RemoveInvalidCharactersFromPath(logName);

            string file = Path.Combine(folder, validFileName);
            return file;
        }
    }
}
