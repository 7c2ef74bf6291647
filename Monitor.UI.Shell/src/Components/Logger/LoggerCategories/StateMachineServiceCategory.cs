/*
 * Logger category exported through MEF for messages whose sender service type is
 * IStateMachineService. It supplies a localized name, an icon key and the state machine sort
 * position.
 */
using System;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Ui.Components.Logger.LoggerCategoryProvider;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.LoggerCategories
{
    /// <summary>
    /// Messages of the state machine service.
    /// </summary>
    [Export(typeof(ILoggerCategory))]
    internal class StateMachineServiceCategory : ILoggerCategory
    {
        public string Name => Resources.LoggerFilter_Tooltip_StateMachine;

        /// <summary>
        /// Has a private setter and is not assigned in this class.
        /// </summary>
        public string Description { get; private set; }

        public Type ServiceType => typeof(IStateMachineService);

        public string Icon => "Icon.StateMachine-S";

        public int Order => LoggerCategoryOrderDefinitions.STATEMACHINE_ORDER;
    }
}
