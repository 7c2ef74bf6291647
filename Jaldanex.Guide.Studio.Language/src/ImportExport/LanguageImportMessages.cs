/*
 * Fixed log texts for language import results. Each _DETAILED entry repeats its plain partner with
 * a {0} slot for extra detail. The datapool item texts take two or three String.Format arguments.
 */
namespace Jaldanex.Guide.Studio.Language.ImportExport
{
    internal static class LanguageImportMessages
    {
        public const string LOG_INVALID_IMPORT_FILE = "File cannot be read.";
        public const string LOG_INVALID_IMPORT_FILE_DETAILED = "File cannot be read ({0}).";
        public const string LOG_INVALID_FILE_FORMAT = "File has no valid format.";
        public const string LOG_INVALID_FILE_FORMAT_DETAILED = "File has no valid format ({0}).";
        public const string LOG_INVALID_TOOL_VERSION = "EB GUIDE Studio version does not match.";
        public const string LOG_INVALID_PROJECT_ID = "Project ID does not match.";
        public const string LOG_INVALID_LANGUAGE = "Language @{0} ({1}) not found.";
        public const string LOG_MISSING_DP_ITEM = "Datapool item @{0} ({1}) not found.";
        public const string LOG_DP_ITEM_NOT_LANGUAGE_DEPENDENT = "Datapool item @{0} ({1}) is not language dependent.";
        public const string LOG_DP_ITEM_NOT_TRANSLATABLE = "Datapool item @{0} ({1}) is not translatable.";
        public const string LOG_DP_ITEM_IMPORT_ERROR = "Datapool item @{0} ({1}) could not be imported ({2}).";
        /// <summary>
        /// The last five entries build the closing report: an overall verdict, then counted lists
        /// of failed and successful files.
        /// </summary>
        public const string LOG_IMPORT_SUCCESSFUL = "Import successful";
        public const string LOG_IMPORT_FAILED = "Errors during import";
        public const string LOG_SUMMARY = "Summary:";
        public const string LOG_SUMMARY_FAILED = "Unsuccessful import of {0} language files:";
        public const string LOG_SUMMARY_SUCCESSFUL = "Successful import of {0} language files:";
    }
}
