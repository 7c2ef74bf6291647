/*
 * Outcomes a dialog can end with; Ok is first, so it is the default value.
 */
namespace Jaldanex.Guide.Ui.Tools
{
    public enum DialogResult
    {
        Ok,
        Cancel,
        Yes,
        No,
        Close,
    }
}
