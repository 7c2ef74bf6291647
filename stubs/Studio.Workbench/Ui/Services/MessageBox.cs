// Stand-in for the Studio editor (host program, not in this repository): the buttons and results of the
// Studio's message boxes, as the plug-ins name them.
namespace Jaldanex.Guide.Ui.Services
{
    public enum MessageBoxButton
    {
        OK,
        OKCancel,
        YesNo,
        YesNoCancel
    }

    public enum MessageBoxResult
    {
        None,
        OK,
        Cancel,
        Yes,
        No
    }
}
