/*
 * Holds the identifier of the events context menu as a single shared constant, so code that refers
 * to that menu can use one key instead of repeating the literal.
 */
using Jaldanex.Guide.Msg.Consumer;
using Jaldanex.Guide.Reactive.PropertyChanged;
using Jaldanex.Guide.Schema.Guidex;
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.PluginController.Plugins;
using Jaldanex.Guide.Studio.TaskManager.Tasks;
using Jaldanex.Guide.Studio.UserNotifications;
using Jaldanex.Guide.Studio.Utilities;
using Jaldanex.Guide.Studio.Workbench.Contract;
using Jaldanex.Guide.Ui.Behaviors;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.Services;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;
using Jaldanex.Guide.Studio.Controller.Events;
using Jaldanex.Guide.Ui.Virtualization;
using MessageBoxButton = Jaldanex.Guide.Ui.Services.MessageBoxButton;
using MessageBoxResult = Jaldanex.Guide.Ui.Services.MessageBoxResult;
using Jaldanex.Guide.Studio.Controller.ListFilter;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    public static class EventComponentMenus
    {
        /// <summary>
        /// Because this is a const, its value is copied into referencing assemblies at compile
        /// time, so changing it means rebuilding every assembly that uses it.
        /// </summary>
        public const string CONTEXT_MENU = "events-contextmenu";
    }
}
