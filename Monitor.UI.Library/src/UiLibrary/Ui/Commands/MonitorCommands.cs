using System.Windows.Input;

namespace Jaldanex.Guide.Monitor.UiLibrary.Ui.Commands
{
    /// <summary>
    ///     Contains commands defined in the monitor functionality.
    /// </summary>
    public static class MonitorCommands
    {
        /// <summary>
        ///     Exit monitor command
        /// </summary>
        public static readonly RoutedUICommand Exit = new("Exit", "Exit", typeof(MonitorCommands),
            new InputGestureCollection
            {
                new KeyGesture(Key.F4, ModifierKeys.Alt)
            });
    }
}
