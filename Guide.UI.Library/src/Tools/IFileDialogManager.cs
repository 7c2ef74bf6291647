/*
 * Creates an open-file dialog from a title, starting path and filter.
 */
namespace Jaldanex.Guide.Ui.Tools
{
    public interface IFileDialogManager
    {
        IFileDialog CreateOpenFileDialog(string title, string path, FileDialogFilter filter);
    }
}
