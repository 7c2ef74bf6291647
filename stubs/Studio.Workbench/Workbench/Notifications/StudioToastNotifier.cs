// Stand-in for the Studio editor (host program, not in this repository): the workbench's notification
// area, in which plug-ins show toast notifications.
using System.ComponentModel.Composition;
using Jaldanex.Guide.Ui.Controller;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.Workbench.Notifications
{
    public static class StudioNotificationArea
    {
        [Export(typeof(ToastNotificationArea))]
        public static readonly ToastNotificationArea Instance = new ToastNotificationArea();
    }

    [Export(typeof(IToastNotifier))]
    public class StudioToastNotifier : MultipleToastNotifier
    {
        [ImportingConstructor]
        public StudioToastNotifier(ToastNotificationArea notificationArea) : base(notificationArea)
        {
        }
    }
}
