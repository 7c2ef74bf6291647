/*
 * Selects how mouse-wheel scrolling is handled, with Auto as a third choice beside on and off.
 */
namespace Jaldanex.Guide.Ui.Controls
{
    public enum MouseWheelScrollingHandling
    {
        Enabled,
        Disabled,
        Auto,
    }
}
