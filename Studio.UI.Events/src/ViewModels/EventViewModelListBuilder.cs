/*
 * Builds virtualized lists whose rows are VirtualEventListItem wrappers that create an
 * EventViewModel only when a row loads its data. Both Create overloads use a loader that casts
 * each source element to IEvent and passes along the same context, controller, task manager,
 * service, parent, dispatcher and rename controller. They differ only in the source: one takes an
 * explicit event list, the other wraps a namespace in a NamespacePartList and passes true as an
 * extra flag. Dispose releases a list built here.
 */
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Notification;
using Jaldanex.Guide.Studio.TaskManager;
using Jaldanex.Guide.Ui.Virtualization;
using Jaldanex.Guide.Utilities;
using System.Collections.Generic;
using Jaldanex.Guide.Studio.Controller.Events;
using Jaldanex.Guide.Studio.PluginController;
using Jaldanex.Guide.Studio.Utilities;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Msg.Consumer;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    /// <summary>
    /// Simple wrapper providing methods to retrieve a list of <see cref="EventViewModel"/> from
    /// a list of <see cref="IEvent"/>
    /// </summary>
    internal static class EventViewModelListBuilder
    {
        public static IVirtualList<EventViewModel, VirtualEventListItem> Create(
            IList<IEvent> events,
            IProjectContext projectContext,
            IEventComponentController eventComponentController,
            ITaskManager taskManager,
            IEventService eventService,
            EventComponentViewModel parent,
            IDispatcher dispatcher,
            IRenameController renameController)
        {
            // The loader casts each element to IEvent, so a source element of any other type
            // throws InvalidCastException when its row is created.
            var loader = new VirtualList<EventViewModel, VirtualEventListItem>.ItemLoader(e => new VirtualEventListItem(
                (IEvent)e, projectContext, eventComponentController, taskManager, eventService, parent, dispatcher, renameController));

            return VirtualListBuilder.Create<EventViewModel, VirtualEventListItem, IEvent>(events, loader);
        }

        public static IVirtualList<EventViewModel, VirtualEventListItem> Create(
            INamespace @namespace,
            IProjectContext projectContext,
            IEventComponentController eventComponentController,
            ITaskManager taskManager,
            IEventService eventService,
            EventComponentViewModel parent,
            IDispatcher dispatcher,
            IRenameController renameController)
        {
            var loader = new VirtualList<EventViewModel, VirtualEventListItem>.ItemLoader(e => new VirtualEventListItem(
                (IEvent)e, projectContext, eventComponentController, taskManager, eventService, parent, dispatcher, renameController));

            // The namespace is wrapped as an IEvent part list, which becomes the item source for
            // the virtual list.
            var list = new NamespacePartList<IEvent>(@namespace);

            return VirtualListBuilder.Create<EventViewModel, VirtualEventListItem, IEvent>(list, loader, true);
        }

        public static void Dispose(IVirtualList<EventViewModel, VirtualEventListItem> events)
        {
            // The null-conditional call makes disposing a list that was never built a no-op.
            events?.Dispose();
        }
    }
}
