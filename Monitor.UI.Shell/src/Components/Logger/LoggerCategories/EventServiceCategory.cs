/*
 * Logger category exported through MEF for messages whose sender service type is IEventService. It
 * supplies a localized name, an icon key and the event sort position.
 */
using System;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Ui.Components.Logger.LoggerCategoryProvider;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.LoggerCategories
{
    /// <summary>
    /// Messages of the event service.
    /// </summary>
    [Export(typeof(ILoggerCategory))]
    internal class EventServiceCategory : ILoggerCategory
    {
        public string Name => Resources.LoggerFilter_Tooltip_Event;

        /// <summary>
        /// Has a private setter and is not assigned in this class.
        /// </summary>
        public string Description { get; private set; }

        public Type ServiceType => typeof(IEventService);

        public string Icon => "Icon.Event-S";

        public int Order => LoggerCategoryOrderDefinitions.EVENT_ORDER;
    }
}
