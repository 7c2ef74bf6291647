/*
 * Builds the context object a script runs against. Each CreateMonitorContext call stores the given
 * logger and a new cancellation token source in fields. The private Create methods then read those
 * fields to build the datapool, event, screenshot, state and aspect contexts, which are passed
 * with the model service into a MonitorContext. The same token source goes to the monitor context
 * and to the datapool, event, screenshot and state contexts, so cancelling it reaches all of them.
 * The services imported through the constructor are shared by every context built.
 */
namespace Jaldanex.Guide.Monitor.Scripting.MonitorContext
{
    using System.ComponentModel.Composition;

    using Jaldanex.Guide.Monitor.Scripting.Output;
    using Jaldanex.Guide.Monitor.Service;
    using Jaldanex.Guide.Monitor.Service.AspectService;
    using Jaldanex.Guide.Monitor.Service.Datapool;
    using Jaldanex.Guide.Monitor.Service.Namespace;
    using Jaldanex.Guide.Monitor.Service.ScreenshotService;
    using Jaldanex.Guide.Monitor.Utilities;

    [Export(typeof(IMonitorContextFactory))]
    internal class MonitorContextFactory : IMonitorContextFactory
    {
        private readonly IEventService _eventService;

        private readonly IModelService _modelService;

        private readonly IDatapoolService _datapoolService;

        private readonly IScreenshotService _screenshotService;

        private readonly IAspectService _aspectService;

        private readonly INamespaceService _namespaceService;

        private readonly IScreenshotSavingUtility _screenshotSavingUtility;

        /// <summary>
        /// Replaced on each CreateMonitorContext call. The Create methods read the current value,
        /// so a context built earlier keeps the source it was handed.
        /// </summary>
        private System.Threading.CancellationTokenSource _cancellationTokenSource;

        private IScriptLogger _scriptLogger;

        private IStateMachineService _stateMachineService;

        private IModelValueFactory _modelValueFactory;

        [ImportingConstructor]
        public MonitorContextFactory(
            IEventService eventService,
            IDatapoolService datapoolService,
            IModelService modelService,
            IModelValueFactory modelValueFactory,
            IStateMachineService stateMachineService,
            IScreenshotService screenshotService,
            IAspectService aspectService,
            IScreenshotSavingUtility screenshotSavingUtility,
            INamespaceService namespaceService)
        {
            this._eventService = eventService;
            this._modelService = modelService;
            this._modelValueFactory = modelValueFactory;
            this._datapoolService = datapoolService;
            this._stateMachineService = stateMachineService;
            this._screenshotService = screenshotService;
            this._aspectService = aspectService;
            this._screenshotSavingUtility = screenshotSavingUtility;
            this._namespaceService = namespaceService;
        }

        /// <summary>
        /// Create a new <see cref="IMonitorContextInternal" /> object.
        /// </summary>
        /// <param name="scriptLogger">The script logger.</param>
        /// <returns>A new <see cref="IMonitorContextInternal" /> object.</returns>
        public IMonitorContextInternal CreateMonitorContext(IScriptLogger scriptLogger)
        {
            // Both fields must be set before the Create calls below, because those methods read
            // the logger and token source from these fields rather than from parameters.
            this._scriptLogger = scriptLogger;
            this._cancellationTokenSource = new System.Threading.CancellationTokenSource();

            var datapoolContext = this.CreateDatapoolContext();
            var eventContext = this.CreateEventContext();
            var screenshotContext = this.CreateScreenshotContext();
            var stateContext = this.CreateStateContext();
            var aspectContext = this.CreateAspectContext();

            // The same token source is handed to MonitorContext as well, so it shares cancellation
            // with its sub-contexts.
            return new MonitorContext(
                this._cancellationTokenSource,
                this._modelService,
                scriptLogger,
                datapoolContext,
                eventContext,
                screenshotContext,
                stateContext,
                aspectContext);
        }

        private IStateContext CreateStateContext()
        {
            // Keyed by StateWaitHandle, so a wait is matched on state machine id, state id and
            // mode together. The uint result is the machine id for start and stop events and zero
            // for state enter and exit.
            var stateContextResultHandler = new TaskResultHandler<StateWaitHandle, uint>();
            return new StateContext(
                this._stateMachineService,
                stateContextResultHandler,
                this._modelService,
                this._cancellationTokenSource);
        }

        private IDatapoolContext CreateDatapoolContext()
        {
            // Each context gets a fresh handler here, so its pending waits are kept apart from
            // those of other contexts and other CreateMonitorContext calls.
            var taskResultHandler = new TaskResultHandler<string, Monitor.Model.Value.ModelValue>();
            return new DatapoolContext(
                this._datapoolService,
                this._modelService,
                this._scriptLogger,
                this._namespaceService,
                taskResultHandler,
                this._cancellationTokenSource);
        }

        private IEventContext CreateEventContext()
        {
            // Waits here are keyed by string and completed with the matching runtime event.
            var taskResultHandler = new TaskResultHandler<string, IRuntimeEvent>();
            return new EventContext(
                this._eventService,
                this._modelService,
                this._scriptLogger,
                this._modelValueFactory,
                taskResultHandler,
                this._cancellationTokenSource,
                this._namespaceService);
        }

        private IScreenshotContext CreateScreenshotContext()
        {
            return new ScreenshotContext(
                this._cancellationTokenSource,
                this._scriptLogger,
                this._screenshotService,
                this._screenshotSavingUtility);
        }

        private IAspectContext CreateAspectContext()
        {
            // Unlike the other contexts, the aspect context receives no token source or logger, so
            // cancelling the monitor context does not reach it through this factory.
            return new AspectContext(this._aspectService);
        }
    }
}
