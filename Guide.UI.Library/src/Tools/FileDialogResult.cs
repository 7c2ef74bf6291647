/*
 * File dialog outcome; Cancel is first, so default(FileDialogResult) is Cancel.
 */
namespace Jaldanex.Guide.Ui.Tools
{
    public enum FileDialogResult
    {
        Cancel,
        Ok,
    }
}
