/*
 * Contract for showing info, warning and error messages and for letting the user pick a file to
 * open or save, each returning a FileSelectionResult.
 */
namespace Jaldanex.Guide.Monitor.Ui.Dialog
{
    /// <summary>
    /// Provide methods how to display some MessageBox etc.
    /// </summary>
    public interface IMonitorDialog
    {
        void ShowInfo(object sender, string title, string message);
        void ShowWarning(object sender, string title, string message);
        void ShowError(object sender, string title, string message);

        FileSelectionResult OpenFileDialog(string title, string filter);
        FileSelectionResult SaveFileDialog(string title, string defaultFileName, string defaultFileFilter);
    }
}
