/*
 * Collects error messages per import file and writes a plain-text report of them. StartImport must
 * be called first: it clears earlier state and registers each file with an empty message list.
 * Messages for unregistered or null files are dropped, and a file counts as successful exactly
 * when its list stays empty. WriteToStream prints one block per file, failures first, then a
 * summary with counts and file names. Lines of 30 equals signs separate the parts.
 */
namespace Jaldanex.Guide.Studio.Language.ImportExport
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Jaldanex.Guide.Studio.Language.Model;
    using Jaldanex.Guide.Studio.Model.Elements.Datapool;

    internal class LanguageImportLogger : ILanguageImportLogger
    {
        /// <summary>
        /// Number of '=' characters in each separating line.
        /// </summary>
        private const int NUMBER_EQUALS = 30;
        /// <summary>
        /// Keyed by the import path as given; an empty message list marks a successful file.
        /// </summary>
        private readonly IDictionary<string, IList<string>> _importMessages;

        public LanguageImportLogger()
        {
            _importMessages = new Dictionary<string, IList<string>>();
        }

        public void StartImport(IEnumerable<string> importFiles)
        {
            _importMessages.Clear();

            foreach (string importFile in importFiles)
            {
                // The indexer overwrites, so a duplicate path collapses into one entry.
                _importMessages[importFile] = new List<string>();
            }
        }

        public IEnumerable<string> GetSuccessfulImportFiles()
        {
            // Lazy query over the live dictionary, evaluated at enumeration time.
            return _importMessages
                .Where(entry => !entry.Value.Any())
                .Select(entry => entry.Key);
        }

        public IEnumerable<string> GetFailedImportFiles()
        {
            return _importMessages
                .Where(entry => entry.Value.Any())
                .Select(entry => entry.Key);
        }

        public void LogInvalidFileFormat(string importFile, string detailedMessage = null)
        {
            if (string.IsNullOrEmpty(detailedMessage))
            {
                LogMessage(importFile, "File has no valid format.");
                return;
            }

            LogMessage(importFile, "File has no valid format ({0}).", detailedMessage);
        }

        public void LogInvalidToolVersion(string importFile, string importToolVersion)
        {
            LogMessage(importFile, "EB GUIDE Studio version does not match.");
        }

        public void LogInvalidProjectId(string importFile, string importProjectId)
        {
            LogMessage(importFile, "Project ID does not match.");
        }

        public void LogMissingDatapoolItem(string importFile, TranslationItem translationItem)
        {
            // For example, id 42 with name Title logs "Datapool item @42 (Title) not found."
            LogMessage(importFile, "Datapool item @{0} ({1}) not found.", translationItem.Id, translationItem.Name);
        }

        public void LogDatapoolItemNotLanguageDependent(string importFile, IDpItem datapoolItem)
        {
            LogMessage(importFile, "Datapool item @{0} ({1}) is not language dependent.", datapoolItem.Id, datapoolItem.Name);
        }

        public void LogDatapoolItemIsNotTranslatable(string importFile, IDpItem datapoolItem)
        {
            LogMessage(importFile, "Datapool item @{0} ({1}) is not translatable.", datapoolItem.Id, datapoolItem.Name);
        }

        public void LogDatapoolImportError(string importFile, IDpItem datapoolItem, string detailedMessage)
        {
            LogMessage(importFile, "Datapool item @{0} ({1}) could not be imported ({2}).", datapoolItem.Id, datapoolItem.Name, detailedMessage);
        }

        public void LogInvalidFileToImport(string importFile, string detailedMessage = null)
        {
            if (string.IsNullOrEmpty(detailedMessage))
            {
                LogMessage(importFile, "File cannot be read.");
                return;
            }

            LogMessage(importFile, "File cannot be read ({0}).", detailedMessage);
        }

        public void LogInvalidLanguage(string fileName, string languageId, string languageLocale)
        {
            LogMessage(fileName, "Language @{0} ({1}) not found.", languageId, languageLocale);
        }

        private void LogMessage(string importFile, string format, params object[] args)
        {
            if (importFile == null)
            {
                return;
            }

            IList<string> messages;
            // Files not registered by StartImport are ignored without an error.
            if (!_importMessages.TryGetValue(importFile, out messages))
            {
                return;
            }

            // The placeholders in format must match the number of args passed.
            string message = string.Format(format, args);
            messages.Add(message);
        }

        public void WriteToStream(Stream stream)
        {
            // Disposing the StreamWriter also closes the stream passed in.
            using (var writer = new StreamWriter(stream))
            {
                // Failed files come first, then successful ones. Each block is preceded by a
                // separating line.
                WriteFileListLog(writer, GetFailedImportFiles());
                WriteFileListLog(writer, GetSuccessfulImportFiles());

                WriteSeparatingLine(writer);

                // Re-runs both queries against the dictionary to build the summary.
                WriteSummary(GetSuccessfulImportFiles(), GetFailedImportFiles(), writer);
            }
        }

        private void WriteImportLog(string importFile, IList<string> messages, StreamWriter writer)
        {
            // Only the file name is printed; the directory part of the path is dropped.
            string filename = GetFilenameFromPath(importFile);
            writer.WriteLine(filename);

            if (messages.Any())
            {
                writer.WriteLine("Errors during import");
                foreach (string message in messages)
                {
                    writer.WriteLine(message);
                }
            }
            else
            {
                writer.WriteLine("Import successful");
            }
        }

        private string GetFilenameFromPath(string importFile)
        {
            string filename = Path.GetFileName(importFile);
            return filename;
        }

        private void WriteSummary(IEnumerable<string> successfulImports, IEnumerable<string> failedImports, StreamWriter writer)
        {
            writer.WriteLine();
            writer.WriteLine("Summary:");

            // ToList lets Count and the listing share one evaluation of the query.
            List<string> failedImportList = failedImports.ToList();
            if (failedImportList.Any())
            {
                writer.WriteLine();
                writer.WriteLine("Unsuccessful import of {0} language files:", failedImportList.Count);
                WriteFileList(writer, failedImportList);
            }

            List<string> successfulImportList = successfulImports.ToList();
            if (successfulImportList.Any())
            {
                writer.WriteLine();
                writer.WriteLine("Successful import of {0} language files:", successfulImportList.Count);
                WriteFileList(writer, successfulImportList);
            }

            WriteSeparatingLine(writer);
        }

        private void WriteSeparatingLine(StreamWriter stream)
        {
            // Writes the equals signs one at a time, then ends the line.
            for (int i = 0; i < NUMBER_EQUALS; i++)
            {
                stream.Write("=");
            }

            stream.WriteLine();
        }

        private void WriteFileListLog(StreamWriter writer, IEnumerable<string> failedImportList)
        {
            foreach (string importFile in failedImportList)
            {
                WriteSeparatingLine(writer);
                // The key is always present, because the paths come from the same dictionary.
                IList<string> messages = _importMessages[importFile];
                WriteImportLog(importFile, messages, writer);
            }
        }

        private void WriteFileList(StreamWriter writer, IEnumerable<string> failedImportList)
        {
            // Used for both the failed and the successful lists in the summary, printing one "-
            // name" line per file.
            foreach (string importFile in failedImportList)
            {
                string filename = GetFilenameFromPath(importFile);
                writer.WriteLine("- {0}", filename);
            }
        }
    }
}
