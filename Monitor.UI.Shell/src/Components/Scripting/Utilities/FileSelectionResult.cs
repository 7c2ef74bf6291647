namespace Jaldanex.Guide.Monitor.Ui.Components.Scripting.Utilities
{
    public class FileSelectionResult
    {
        /// <summary>
        /// Determines if the user has selected a file.
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// The full path of the selected file.
        /// </summary>
        public string FileName { get; set; }
    }
}
