/*
 * Result of a file dialog: whether the user confirmed it, and the chosen path.
 */
namespace Jaldanex.Guide.Monitor.Ui.Scripting.Utilities
{
    public class FileSelectionResult
    {
        public bool Success { get; set; }
        public string FileName { get; set; }
    }
}
