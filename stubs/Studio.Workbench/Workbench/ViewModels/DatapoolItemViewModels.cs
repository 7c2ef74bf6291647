// Stand-in for the Studio editor (host program, not in this repository): the view model of a datapool
// item with its value editor, and the item of a virtual list of datapool items that loads it.
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Editor.Property.Editor;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.TaskManager;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.Virtualization;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Workbench.ViewModels
{
    public class DpItemValueViewModel : ViewModel
    {
        private ValueEditorViewModel _editor;

        public IDpItem DatapoolItem { get; set; }

        public IProjectContext ProjectContext { get; set; }

        /// <summary>The editor of the item's value.</summary>
        public ValueEditorViewModel Editor
        {
            get => _editor;
            set => SetProperty(ref _editor, value);
        }
    }

    public abstract class VirtualDatapoolListItem<T> : VirtualListItem<T>, IAction<T> where T : DpItemValueViewModel, new()
    {
        private readonly ITaskManager _taskManager;
        private readonly IDispatcher _dispatcher;
        private readonly IViewModel _parent;

        protected VirtualDatapoolListItem(IDpItem item, IProjectContext projectContext, ITaskManager taskManager,
            IDispatcher dispatcher, IViewModel parent)
        {
            Item = item;
            ProjectContext = projectContext;
            _taskManager = taskManager;
            _dispatcher = dispatcher;
            _parent = parent;
        }

        public IDpItem Item { get; }

        public IProjectContext ProjectContext { get; }

        string IBaseAction.Name => string.Empty;

        CancellationToken IBaseAction.CancellationToken => CancellationToken.None;

        bool IBaseAction.IsBlocking => false;

        /// <summary>Sets up the loaded view model; runs again when the item changes.</summary>
        protected abstract void Init(T viewModel);

        protected override Task<T> LoadDataAsync()
        {
            return _taskManager.ExecuteParallel(this);
        }

        T IAction<T>.Execute()
        {
            var viewModel = new T { DatapoolItem = Item, ProjectContext = ProjectContext, Parent = _parent };
            Init(viewModel);
            Item.PropertyChanged += OnItemChanged;
            return viewModel;
        }

        protected override void DisposeData(T data)
        {
            Item.PropertyChanged -= OnItemChanged;
            base.DisposeData(data);
        }

        /// <summary>The item's name, by which lists sort.</summary>
        public override string ToString()
        {
            return Item?.Name ?? string.Empty;
        }

        private void OnItemChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Data != null)
            {
                _dispatcher.InvokeAsync(() => Init(Data));
            }
        }
    }
}
