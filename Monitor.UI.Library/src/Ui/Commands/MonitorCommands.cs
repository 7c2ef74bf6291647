/*
 * Defines the Exit routed command, with "Exit" as both its text and its name, invokable by Alt+F4.
 */
using System.Windows.Input;

namespace Jaldanex.Guide.Monitor.Ui.Commands
{
    public static class MonitorCommands
    {
        public static readonly RoutedUICommand Exit = new RoutedUICommand(
            "Exit", "Exit", typeof (MonitorCommands),
            new InputGestureCollection
            {
                new KeyGesture(Key.F4, ModifierKeys.Alt)
            }
            );


    }
}
