using System.Windows.Input;
using Jaldanex.Guide.Properties;
using Jaldanex.Guide.Ui.Tools;

namespace Jaldanex.Guide.Ui.Behaviors.Zoom
{
    using Resources = Jaldanex.Guide.Properties.Resources;
    /// <summary>
    ///     Container class for application commands for zooming in supporting controls.
    /// </summary>
    public static class ZoomApplicationCommands
    {
        /// <summary>
        ///     Command to apply a zoom-in operation.
        /// </summary>
        public static readonly RoutedUICommand ZoomIn = new RoutedUICommand(
            Resources.Command_ZoomIn,
            "ZoomIn",
            typeof(ZoomApplicationCommands),
            new InputGestureCollection
            {
                new KeyGesture(Key.Add, ModifierKeys.Control),
                new KeyGesture(Key.OemPlus, ModifierKeys.Control),
                new MouseWheelGesture(WheelDirection.Up, ModifierKeys.Control)
            });

        /// <summary>
        ///     Command to apply a zoom-out operation.
        /// </summary>
        public static readonly RoutedUICommand ZoomOut = new RoutedUICommand(
            Resources.Command_ZoomOut,
            "ZoomOut",
            typeof(ZoomApplicationCommands),
            new InputGestureCollection
            {
                new KeyGesture(Key.Subtract, ModifierKeys.Control),
                new KeyGesture(Key.OemMinus, ModifierKeys.Control),
                new MouseWheelGesture(WheelDirection.Down, ModifierKeys.Control)
            });

        /// <summary>
        ///     Command to apply a zoom-reset operation.
        /// </summary>
        public static readonly RoutedUICommand ZoomReset = new RoutedUICommand(
            Resources.Command_ZoomReset,
            "ZoomReset",
            typeof(ZoomApplicationCommands),
            new InputGestureCollection
            {
                new KeyGesture(Key.D0, ModifierKeys.Control),
                new KeyGesture(Key.NumPad0, ModifierKeys.Control)
            });
    }
}
