/*
 * Message texts of the legacy loader, with String.Format placeholders: {0} is a file or a version,
 * and the syntax error message takes line, column and file name in that order.
 */
namespace Jaldanex.Guide.Studio.Persistence.Load
{
    /// <summary>The messages of the legacy loader.</summary>
    internal static class Resources
    {
        public const string NoProjectFileAbortLoad = "The project file does not exist; loading aborted.";
        public const string DifferentFileVersions = "The file '{0}' was saved by another version than the project file.";
        public const string RecognitionException = "Syntax error at line {0}, column {1} of '{2}'.";
        public const string UnsupportedFileFormatVersion = "No reader handles the file format of version {0}.";
        public const string AmbiguousFileFormatHandler = "More than one reader handles the file format of version {0}.";
    }
}
