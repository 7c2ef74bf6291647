namespace Jaldanex.Guide.Monitor.Ui.Components.Scripting.Utilities
{
    internal interface IScriptFileService
    {
        /// <summary>
        /// Open a dialog for the user to select a file.
        /// </summary>
        FileSelectionResult GetFileFromUser();
    }
}
