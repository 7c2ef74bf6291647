/*
 * Toast priority levels; Info is first, so it is the default value.
 */
namespace Jaldanex.Guide.Ui.ViewModels
{
    public enum ToastNotificationPriority
    {
        Info,
        Success,
        Warning
    }
}
