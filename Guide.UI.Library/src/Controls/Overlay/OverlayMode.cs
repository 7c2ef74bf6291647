/*
 * Selects one of three overlay presentations: popup, dialog or search.
 */
namespace Jaldanex.Guide.Ui.Controls.Overlay
{
    public enum OverlayMode
    {
        Popup,
        Dialog,
        Search,
    }
}
