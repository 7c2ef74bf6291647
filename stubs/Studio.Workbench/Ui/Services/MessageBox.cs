// Stand-in for the Studio editor (host program, not in this repository): the types of the buttons and results of
// the Studio's message boxes, which the plug-ins name; none of them uses a value.
namespace Jaldanex.Guide.Ui.Services
{
    public enum MessageBoxButton
    {
    }

    public enum MessageBoxResult
    {
    }
}
