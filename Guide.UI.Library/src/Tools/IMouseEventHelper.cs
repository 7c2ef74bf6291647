/*
 * Wraps mouse queries behind an interface: click count, position relative to an element, and
 * capture and hover state of an element.
 */
using System.Windows;
using System.Windows.Input;

namespace Jaldanex.Guide.Ui.Tools
{
    public interface IMouseEventHelper
    {
        int GetClickCount(MouseButtonEventArgs args);

        /// <summary>
        /// Reads the position from the event args, relative to the given element.
        /// </summary>
        Point GetPosition(MouseEventArgs mouseButtonEventArgs, IInputElement inputElement);

        /// <summary>
        /// Needs no event args, so the position can be taken outside a mouse event handler.
        /// </summary>
        Point GetPosition(IInputElement inputElement);

        bool IsMouseCaptured(UIElement element);

        bool IsMouseOver(UIElement element);
    }
}
