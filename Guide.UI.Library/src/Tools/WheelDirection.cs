/*
 * Direction of a mouse-wheel turn, up or down.
 */
namespace Jaldanex.Guide.Ui.Tools
{
    public enum WheelDirection
    {
        Up,
        Down,
    }
}
