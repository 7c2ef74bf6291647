/*
 * One row of the virtualized event list: it holds the model event immediately but builds its
 * EventViewModel only when the base list item asks for data. LoadDataAsync hands the row itself to
 * the task manager as an IAction, and Execute then constructs the view model, lets the controller
 * initialize it and starts listening to the event's PropertyChanged. Later property changes re-run
 * the controller's Init on the dispatcher while data is loaded. The row's namespace name is
 * tracked from construction until Dispose, while the event subscription lives only until
 * DisposeData.
 */
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Controller.Events;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.TaskManager;
using Jaldanex.Guide.Studio.Utilities;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    internal class VirtualEventListItem : Ui.Virtualization.VirtualListItem<EventViewModel>, IAction<EventViewModel>
    {
        private readonly ITaskManager _taskManager;
        private readonly IProjectContext _projectContext;
        private readonly IEventComponentController _eventComponentController;
        private readonly IEventService _eventService;
        private readonly EventComponentViewModel _parent;
        private readonly IDispatcher _dispatcher;
        private readonly IRenameController _renameController;

        private IControlAnchor _controlAnchor;

        public IEvent Event { get; }
        private readonly INamespace _namespace;

        private string _namespaceName;
        public string NamespaceName
        {
            get => _namespaceName;
            private set => SetProperty(ref _namespaceName, value);
        }

        public IControlAnchor ControlAnchor
        {
            get => _controlAnchor;
            set => SetProperty(ref _controlAnchor, value);
        }


        public VirtualEventListItem(
            IEvent eventItem,
            IProjectContext projectContext,
            IEventComponentController eventComponentController,
            ITaskManager taskManager,
            IEventService eventService,
            EventComponentViewModel parent,
            IDispatcher dispatcher,
            IRenameController renameController)
        {
            _taskManager = taskManager;
            _projectContext = projectContext;
            _eventComponentController = eventComponentController;
            _renameController = renameController;
            _eventService = eventService;
            _parent = parent;
            _dispatcher = dispatcher;
            Event = eventItem;

            // The namespace is resolved once here. Any property change on it recomputes
            // NamespaceName, and the handler is removed in Dispose.
            _namespace = Event.GetNamespace();
            _namespace.PropertyChanged += OnNamespaceChanged;
            UpdateNamespaceName();
        }

        public override void Dispose()
        {
            _namespace.PropertyChanged -= OnNamespaceChanged;
            base.Dispose();
        }

        private void OnNamespaceChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateNamespaceName();
        }

        private void UpdateNamespaceName()
        {
            NamespaceName = _namespace.ToPartName(NameFlags.None, _projectContext);
        }

        private void OnEventChanged(object sender, PropertyChangedEventArgs e)
        {
            // Data is null before loading or after unloading, and in that case there is no view
            // model to re-initialize.
            if (Data != null)
            {
                _dispatcher.InvokeAsync(() => { Init(Data); });
            }
        }

        private void Init(EventViewModel viewModel)
        {
            _eventComponentController.Init(this, viewModel, _parent);
        }

        protected override Task<EventViewModel> LoadDataAsync()
        {
            // Passes this row, as an IAction, to the task manager, which runs Execute and produces
            // the view model.
            return _taskManager.ExecuteParallel(this);
        }

        EventViewModel IAction<EventViewModel>.Execute()
        {
            var eventViewModel = new EventViewModel(Event,
                _projectContext, _eventService, _dispatcher, _renameController)
            {
                Parent = _parent
            };
            Init(eventViewModel);
            // Attached only after a view model exists, so OnEventChanged always has data to
            // re-initialize; DisposeData removes it again.
            Event.PropertyChanged += OnEventChanged;

            return eventViewModel;
        }

        /// <summary>
        /// Gives the task manager an empty name, no cancellation and a non-blocking action.
        /// </summary>
        string IBaseAction.Name => string.Empty;

        CancellationToken IBaseAction.CancellationToken => CancellationToken.None;

        bool IBaseAction.IsBlocking => false;

        public override string ToString()
        {
            // Returns the event's name, or an empty string when there is no event.
            if (Event == null)
            {
                return string.Empty;
            }

            return Event.Name;
        }

        protected override void DisposeData(EventViewModel viewModel)
        {
            // Detaches before disposing, so a later event change cannot re-initialize a disposed
            // view model.
            Event.PropertyChanged -= OnEventChanged;
            viewModel.Dispose();
        }
    }
}
