/*
 * Message severity, with None first, so it is the enum's default value.
 */
namespace Jaldanex.Guide.Ui.Mvvm
{
    public enum MessageType
    {
        None,
        Error,
        Warning,
        Info,
    }
}
