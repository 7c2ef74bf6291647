/*
 * Routes mouse queries through IMouseEventHelper so callers can depend on the interface. One
 * shared instance is created on the first read of Instance, and code inside the assembly can
 * replace it through the internal setter. Each method reads its value directly from WPF.
 */
using System.Windows;
using System.Windows.Input;

namespace Jaldanex.Guide.Ui.Tools
{
    public class MouseEventHelper : IMouseEventHelper
    {
        private static IMouseEventHelper _instance;

        public static IMouseEventHelper Instance
        {
            // If Instance is set to null, the next read creates a fresh MouseEventHelper.
            get => _instance ?? (_instance = new MouseEventHelper());
            internal set => _instance = value;
        }

        public int GetClickCount(MouseButtonEventArgs mouseButtonEventArgs)
        {
            return mouseButtonEventArgs.ClickCount;
        }

        public Point GetPosition(MouseEventArgs mouseEventArgs, IInputElement inputElement)
        {
            return mouseEventArgs.GetPosition(inputElement);
        }

        public Point GetPosition(IInputElement inputElement)
        {
            return Mouse.GetPosition(inputElement);
        }

        public bool IsMouseCaptured(UIElement element)
        {
            return element.IsMouseCaptured;
        }

        public bool IsMouseOver(UIElement element)
        {
            return element.IsMouseOver;
        }
    }
}
