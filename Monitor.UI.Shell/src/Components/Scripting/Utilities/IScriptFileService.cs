namespace Jaldanex.Guide.Monitor.Ui.Components.Scripting.Utilities
{
    public interface IScriptFileService
    {
        /// <summary>
        /// Open a dialog for the user to select a file.
        /// </summary>
        FileSelectionResult GetFileFromUser();
    }
}
