// Stand-in for the Studio editor (host program, not in this repository): the Studio's own routed commands
// (beside WPF's Copy, Paste and Delete).
using System.Windows.Input;

namespace Jaldanex.Guide.Studio.Tools
{
    public static class ApplicationCommands
    {
        public static readonly RoutedUICommand Move = Create("Move to namespace...", nameof(Move), new KeyGesture(Key.M, ModifierKeys.Control));
        public static readonly RoutedUICommand ReferenceSearch = Create("Find references", nameof(ReferenceSearch), new KeyGesture(Key.F12, ModifierKeys.Shift));
        public static readonly RoutedUICommand Rename = Create("Rename", nameof(Rename), new KeyGesture(Key.F2));
        public static readonly RoutedUICommand RenameGlobal = Create("Rename globally", nameof(RenameGlobal), new KeyGesture(Key.F2, ModifierKeys.Control));

        private static RoutedUICommand Create(string text, string name, KeyGesture gesture)
        {
            return new RoutedUICommand(text, name, typeof(ApplicationCommands), new InputGestureCollection { gesture });
        }
    }
}
