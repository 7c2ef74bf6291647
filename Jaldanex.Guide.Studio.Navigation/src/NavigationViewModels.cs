/*
 * Drives two navigation panes and the tree row for state machine transitions. The outline pane
 * follows the workbench's active editor and builds its tree from the nearest model element of that
 * editor's content. The project pane always shows the project of the workbench's project context.
 * Both panes build through the tree controller: a default builder fills the normal tree, and
 * whenever the filter changes a filtering builder, given the current filter text, fills the filter
 * tree. Outside selections are mirrored into the outline, while the project pane only offers a
 * command that pulls the active editor's selection into it. Transition rows keep a live name that
 * follows edits to the transition, its parent choice state and its event.
 */
using System;
using System.Linq;
using Jaldanex.Guide.Reactive;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Reactive;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Regions;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Misc;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;
using Prism.Commands;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    internal class OutlineNavigationViewModel : AbstractNavigationViewModel
    {
        private readonly IMenuFactory _menuFactory;
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Root the outline was last built from, kept so UpdateFilter can rebuild the same root
        /// with a filtering builder; null when there is no active editor or its content has no
        /// model element.
        /// </summary>
        private IModelElement? _modelRoot;
        
        public OutlineNavigationViewModel(WorkbenchPartId contentId, IWorkbenchViewModel workbench,
            INavigationTreeController treeController, IMenuFactory menuFactory, IDispatcher dispatcher) 
            : base(contentId, workbench, treeController, DefaultSelectionSources.OutlineTree)
        {
            _menuFactory = menuFactory;
            _dispatcher = dispatcher;
            Title = Resources.NavigationArea_Outline;

            // Subscribed before the first UpdateTree, so the tree reflects the editor active at
            // construction and every later change.
            Workbench.ActiveEditorChanged += OnActiveEditorChanged;
            UpdateTree(Workbench.ActiveEditor);

            ToolbarItems = _menuFactory.CreateMenu("outline-tree-toolbar", this);
        }

        protected override void Dispose(bool disposing)
        {
            // Removing the handler stops the workbench's event from keeping this view model
            // reachable and rebuilding its tree after disposal.
            Workbench.ActiveEditorChanged -= OnActiveEditorChanged;
            base.Dispose(disposing);
        }

        public override void UpdateSelection(SelectionSource source, ModelSelection selection)
        {
            // Selections coming from the project tree are not mirrored here; from any other source
            // only the first selected item is shown.
            if (source != DefaultSelectionSources.ProjectTree)
            {
                UpdateSelection(selection.FirstOrDefault());
            }
        }

        protected override void UpdateFilter(string filterText)
        {
            var treeBuilder = new FilteringNavigationTreeBuilder(FilterTree, filterText, TreeController, Workbench,
                _menuFactory, _dispatcher);
            // Uses the stored root rather than re-reading the active editor, so filtering applies
            // to whatever the outline currently shows.
            TreeController.InitOutlineTree(_modelRoot, treeBuilder);
        }
        private void OnActiveEditorChanged(object? sender, ActiveEditorChangedEventArgs e)
        {
            UpdateTree(e.NewEditor);
        }

        private void UpdateTree(IEditorViewModel? editorViewModel)
        {
            _modelRoot = editorViewModel?.Content.GetNearest<IModelElement>();

            // Builds into Tree, the unfiltered tree, whereas UpdateFilter builds into FilterTree.
            var treeBuilder = new DefaultNavigationTreeBuilder(Tree, TreeController, Workbench, _menuFactory, _dispatcher);
            TreeController.InitOutlineTree(_modelRoot, treeBuilder);
        }
    }

    internal class ProjectNavigationViewModel : AbstractNavigationViewModel
    {
        private readonly IMenuFactory _menuFactory;
        private readonly IDispatcher _dispatcher;
        public NavigateToFilteredViewModel NavigateToFiltered { get; }
        internal DelegateCommand SynchronizeCommand { get; }

        public ProjectNavigationViewModel(WorkbenchPartId contentId, IWorkbenchViewModel workbench,
            INavigationTreeController treeController, IMenuFactory menuFactory,
            IDispatcher dispatcher) : base(contentId, workbench, treeController,
            DefaultSelectionSources.ProjectTree)
        {
            _menuFactory = menuFactory;
            _dispatcher = dispatcher;
            SynchronizeCommand = new DelegateCommand(SynchronizeSelectedModel, CanSynchronizeSelectedModel);
            // Callbacks handed over: IsFiltered tests a part against the current search, the
            // second predicate accepts every part, UpdateSelection, ResetFilter clears FilterText,
            // and OpenInNew opens a part in a new view.
            NavigateToFiltered = new NavigateToFilteredViewModel(
                IsFiltered,
                part => true,
                UpdateSelection,
                ResetFilter,
                OpenInNew);
            
            RegisterService<INavigationService>(new NavigateToFilteredViewModelService(this, NavigateToFiltered));
            
            Title = Resources.NavigationArea_All;

            var treeBuilder = new DefaultNavigationTreeBuilder(Tree, TreeController, workbench, menuFactory, dispatcher);
            TreeController.InitProjectTree(workbench.ProjectContext.Project, treeBuilder);
            ToolbarItems = _menuFactory.CreateMenu("project-tree-toolbar", this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // NavigateToFiltered is created and owned here, so it is disposed only on explicit
                // disposal, before the base class tears down.
                NavigateToFiltered.Dispose();
            }
            base.Dispose(disposing);
        }

        private void OpenInNew(IModelPart modelPart)
        {
            TreeController.OpenInNew(modelPart, "studio_navigation_project", Workbench);
        }

        /// <summary>
        /// While IsSearchResultAvailable is false every part returns true; otherwise the tree
        /// controller checks the part against FilterTree.
        /// </summary>
        private bool IsFiltered(IModelPart modelPart)
        {
            if (!IsSearchResultAvailable)
            {
                return true;
            }

            return TreeController.IsFiltered(FilterTree, modelPart);
        }

        private void ResetFilter()
        {
            FilterText = string.Empty;
        }

        /// <summary>
        /// The project tree does not follow outside selections; it only re-queries
        /// SynchronizeCommand, whose enabled state depends on the active editor's selection.
        /// </summary>
        public override void UpdateSelection(SelectionSource source, ModelSelection selection)
        {
            SynchronizeCommand.RaiseCanExecuteChanged();
        }

        protected override void UpdateFilter(string filterText)
        {
            var treeBuilder = new FilteringNavigationTreeBuilder(FilterTree, filterText, TreeController, Workbench,
                _menuFactory, _dispatcher);
            TreeController.InitProjectTree(Workbench.ProjectContext.Project, treeBuilder);
        }

        /// <summary>
        /// Enabled only when the active editor offers an ISelectionProducer whose selection is
        /// non-null and non-empty.
        /// </summary>
        private bool CanSynchronizeSelectedModel()
        {
            var selectionProducer = Workbench.ActiveEditor?.GetService<ISelectionProducer>();
            if (selectionProducer?.Selection == null)
            {
                return false;
            }

            return selectionProducer.Selection.Any();
        }

        private void SynchronizeSelectedModel()
        {
            // The null-forgiving access relies on CanSynchronizeSelectedModel having found an
            // active editor with a selection.
            var selectionProducer = Workbench.ActiveEditor!.GetService<ISelectionProducer>();
            // Maps each selected part to its nearest model element and keeps the first valid one;
            // if none is valid, null is passed to SetSelectedElement.
            var element = selectionProducer.Selection.Select(p => p.GetNearest<IModelElement>())
                .FirstOrDefault(e => e.IsValid());
            TreeController.SetSelectedElement(ActiveTree, element);
        }
    }

    internal class TransitionViewModel : ObserverViewModel, IFilterableHeader
    {
        private readonly IProjectContext _projectContext;
        private string _name;
        /// <summary>
        /// Last query given to HighlightFilter; SetProperty raises change notification so bound
        /// views see it.
        /// </summary>
        private FilterQuery _query;

        public FilterQuery Query
        {
            get => _query;
            private set => SetProperty(ref _query, value);
        }

        public string Name
        {
            get => _name;
            private set => SetProperty(ref _name, value);
        }

        public ITransitionBase Transition { get; }

        public TransitionViewModel(ITransitionBase transition, IDispatcher dispatcher, IProjectContext projectContext)
        {
            Transition = transition;
            _projectContext = projectContext;

            // Any model change whose source is the transition itself recomputes the name,
            // marshalled to the dispatcher because Name is a bound property.
            AddSubscription(transition.OnModelChanged()
                .WhereSource(transition)
                .ObserveOn(dispatcher)
                .Subscribe(_ => UpdateName()));
            // The subscription keyed by typeof(IEvent) below is built by a factory that reads
            // Transition.GetEvent() when it runs; refreshing that key when the Event property
            // changes lets it follow a newly assigned event.
            AddSubscription(transition.OnModelChanged()
                .WherePropertyChanged(transition, nameof(ITransitionBase.Event))
                .Subscribe(_ => RefreshAllSubscriptions(typeof(IEvent))));
            // Adding or removing a choice transition in the parent choice state also recomputes
            // this transition's name.
            AddSubscription((transition.Parent as IChoiceState).OnModelChanged()
                .WhereAddOrRemove<IChoiceTransition>()
                .ObserveOn(dispatcher)
                .Subscribe(_ => UpdateName()));
            AddSubscription(typeof(IEvent), () => Transition.GetEvent()
                .OnModelChanged()
                .WherePropertyChanged<IEvent>(nameof(IEvent.Name))
                .ObserveOn(dispatcher)
                .Subscribe(_ => UpdateName()));

            // Sets the initial name, since the subscriptions above only react to later changes.
            UpdateName();
        }

        private void UpdateName()
        {
            Name = Transition.GetTransitionName(_projectContext);
        }

        /// <summary>
        /// Matches against the displayed name, so filtering agrees with the text shown in the row.
        /// </summary>
        public bool Filter(FilterQuery query)
        {
            return FilterUtils.Filter(Name, query);
        }

        public void HighlightFilter(FilterQuery query)
        {
            Query = query;
        }
    }
}
