/*
 * Turns problems found during import into calls on the general import logger, choosing a category
 * (file format, file to import, tool version, project ID or language) and building the detail
 * text. Several methods write a "missing" message when the attribute is null and a "wrong value"
 * message otherwise, matching how the evaluator tests the same attribute. It holds no state
 * besides the wrapped logger.
 */
using Jaldanex.Guide.Studio.Language.ImportExport;
using Jaldanex.Guide.Studio.Language.Model;
using Jaldanex.Guide.Studio.ObjectDatabase;
using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Studio.Language.Xliff
{
    public class XliffImporterLogger
    {
        private readonly ILanguageImportLogger _importLogger;

        public XliffImporterLogger(ILanguageImportLogger importLogger)
        {
            _importLogger = importLogger;
        }

        public void LogInvalidTargetLanguageId(string fileToImport)
        {
            _importLogger.LogInvalidFileFormat(fileToImport, "Property targetlanguageid is missing");
        }

        public void LogInvalidProductName(file theFile, string fileToImport)
        {
            // Null means the attribute is absent; any other value failed the comparison with the
            // model's tool name.
            if (theFile.productname == null)
                _importLogger.LogInvalidFileFormat(fileToImport, "product-name is missing");
            else
                _importLogger.LogInvalidFileFormat(fileToImport, "Value of product-name should be EB GUIDE Studio");
        }

        public void LogMissingFileNode(string fileName)
        {
            _importLogger.LogInvalidFileFormat(fileName, "The file node is missing from the xliff");
        }

        public void LogInvalidDataType(file theFile, string fileToImport)
        {
            // Same split as for the product name: absent versus a value other than plaintext.
            if (theFile.datatype == null)
                _importLogger.LogInvalidFileFormat(fileToImport, "datatype is missing");
            else
                _importLogger.LogInvalidFileFormat(fileToImport, "Value of datatype should be plaintext");
        }

        public void LogInvalidFiles(IEnumerable<string> invalidFileNames)
        {

            // Blank or whitespace-only names have no extension to blame, so they are split off and
            // logged without a detail message.
            IEnumerable<string> fileWithValidNames = invalidFileNames.Where(fileName => !string.IsNullOrWhiteSpace(fileName));
            IEnumerable<string> filesWithEmptyName = invalidFileNames.Except(fileWithValidNames);

            LogFilesWithInvalidExtension(fileWithValidNames);
            LogFilesWithEmptyName(filesWithEmptyName);
        }

        public void LogFilesWithEmptyName(IEnumerable<string> filesWithEmptyName)
        {
            foreach (string fileName in filesWithEmptyName)
            {
                _importLogger.LogInvalidFileToImport(fileName);
            }
        }

        public void LogFilesWithInvalidExtension(IEnumerable<string> invalidFileNames)
        {
            foreach (string fileName in invalidFileNames)
            {
                _importLogger.LogInvalidFileToImport(fileName, "File has invalid extension, expecting xliff");
            }
        }

        public void LogInvalidProductVersion(TranslationModel translation, string fileToImport, file theFile)
        {
            // A present but different version goes to the dedicated tool-version entry, carrying
            // the value found in the file.
            if (theFile.productversion == null)
                _importLogger.LogInvalidFileFormat(fileToImport, "product-version is missing");
            else
                _importLogger.LogInvalidToolVersion(fileToImport, theFile.productversion);
        }

        public void LogInvalidProjectId(string fileToImport, string projectId)
        {
            // Null and empty both mean the file has no project ID; anything else is reported as a
            // mismatching ID.
            if (string.IsNullOrEmpty(projectId))
                _importLogger.LogInvalidFileFormat(fileToImport, "File has no project ID");
            else
                _importLogger.LogInvalidProjectId(fileToImport, projectId);
        }

        public void LogMissingMetadataGroup(string fileToImport)
        {
            _importLogger.LogInvalidFileFormat(fileToImport, "metadata is missing");
        }

        public void LogInvalidLanguageIdAndLocale(file theFile, string fileToImport, string targetLanguageId)
        {
            // Reports the ID text exactly as found in the file, which may be text that didn't
            // parse as an object ID.
            _importLogger.LogInvalidLanguage(fileToImport, targetLanguageId, theFile.targetlanguage);
        }

        public void LogLocaleMismatch(string fileToImport, file theFile, ObjectId targetLanguageId, target theTarget)
        {
            // Logs the ID of the language being imported together with the offending target's lang
            // value, not the file's target language.
            _importLogger.LogInvalidLanguage(fileToImport, targetLanguageId.ToString(), theTarget.lang);
        }

        public void LogMissingTranslationUnitId(string fileToImport, transunit transUnit)
        {
            // Named by resname because the unit has no id to show; a null resname formats as empty
            // text.
            string message = string.Format("{0} does not contain id", transUnit.resname);
            _importLogger.LogInvalidFileFormat(fileToImport, message);
        }

        public void LogInvalidObjectId(string fileToImport, string id)
        {
            // Used both for trans-unit ids and for the file's target language ID text.
            string message = string.Format("Id '{0}' should have 32 digits, 4 dashes and must contain hexadecimal characters", id);
            _importLogger.LogInvalidFileFormat(fileToImport, message);
        }

        public void LogInvalidTargetStructure(transunit transUnit, string fileToImport)
        {
            string message = string.Format("{0} has text both in children and target", transUnit.id);
            _importLogger.LogInvalidFileFormat(fileToImport, message);
        }

        public void LogMissingTranslationUnitTarget(string fileName, transunit transUnit)
        {
            string message = string.Format("trans-unit with ID '{0}' has no target value", transUnit.id);
            _importLogger.LogInvalidFileFormat(fileName, message);
        }

        public void LogInvalidGroupTranslationUnitId(string fileName, transunit transUnit)
        {
            string message = string.Format("List item has wrong ID '@{0}' that does not match group ID and index", transUnit.id);
            _importLogger.LogInvalidFileFormat(fileName, message);
        }

        /// <summary>
        /// Pass-throughs for callers outside validation, such as ReadXliff; the detail text may be
        /// null.
        /// </summary>
        public void LogInvalidFileFormat(string fileName, string detailedMessage = null)
        {
            _importLogger.LogInvalidFileFormat(fileName, detailedMessage);
        }

        public void LogInvalidFileToImport(string fileName, string detailedMessage = null)
        {
            _importLogger.LogInvalidFileToImport(fileName, detailedMessage);
        }
    }
}
