/*
 * Keeps the list of view-transition animations for one widget or template as a list that can
 * expand, collapse and hold a selection. A subclass supplies the item view models and the kind of
 * animation to create. Init builds the list from a configuration and DisposeCollection tears it
 * down. A handler on the root namespace's configuration collection runs these on the dispatcher
 * when a configuration for Source is added or removed. Model changes such as creating or
 * reordering go through ModelAction.Execute, and the selection, expansion and editor jump that
 * follow run on the dispatcher.
 */
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.TaskManager;
using Jaldanex.Guide.Studio.Utilities;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using Prism.Commands;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Session;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// TViewModel is the subclass's concrete item type; Animations exposes Collection through the
    /// shared interface so callers need not know that type.
    /// </summary>
    internal abstract class VtaListViewModel<TViewModel> : Jaldanex.Guide.Ui.Mvvm.ViewModel, IVtaListViewModel where TViewModel : class, IViewTransitionAnimationViewModel
    {
        private readonly INavigationController _navigationController;
        /// <summary>
        /// Null until Init runs; if the collection built by CreateCollection raises change
        /// notifications, OnCollectionChanged keeps HasItems, IsExpanded, item order and selection
        /// in step with it.
        /// </summary>
        private IEnumerable<TViewModel> _collection;
        private bool _isExpanded;
        private bool _hasItems;

        protected IVtaListViewModelFactory ViewModelFactory { get; }
        protected IVtaService VtaService { get; }
        protected IDispatcher Dispatcher { get; }

        public WidgetOrTemplate Source { get; }
        public IProjectContext ProjectContext { get; }

        public ICommand JumpToSourceCommand { get; }
        public IVtaSelectionProvider SelectionProvider { get; }

        public IEnumerable<TViewModel> Collection
        {
            get => _collection;
            set => SetProperty(ref _collection, value);
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }

        public bool HasItems
        {
            get => _hasItems;
            protected set => SetProperty(ref _hasItems, value);
        }

        public object AddCommandHeader { get; protected set; }
        public object AddCommandTooltip { get; protected set; }
        public string IconKey { get; protected set; }

        public IEnumerable<IViewTransitionAnimationViewModel> Animations => Collection;
        public object Header { get; protected set; }
        public ICommand AddCommand { get; protected set; }

        protected VtaListViewModel(
            WidgetOrTemplate source,
            IProjectContext projectContext,
            IVtaSelectionProvider selectionProvider,
            IVtaListViewModelFactory viewModelFactory,
            IVtaService vtaService,
            INavigationController navigationController,
            IDispatcher dispatcher)
        {
            _navigationController = navigationController;
            VtaService = vtaService;
            Dispatcher = dispatcher;
            Source = source;
            SelectionProvider = selectionProvider;
            ViewModelFactory = viewModelFactory;
            ProjectContext = projectContext;
            AddCommand = new DelegateCommand(AddAnimation);
            JumpToSourceCommand = new DelegateCommand(JumpToSource);
            // Watches ViewTransitionAnimationConfigurations on the project's root namespace;
            // Dispose repeats this call with the two namespace arguments swapped, so the two calls
            // form a pair.
            NotificationService.Register<INamespace>(
                null,
                ProjectContext.Project.RootNamespace,
                e => e.ViewTransitionAnimationConfigurations,
                OnConfigurationItemsChanged);
        }

        protected async Task CreateAnimationInternal(WidgetOrTemplate target)
        {
            // Runs the subclass's CreateAnimation inside a model write session and gets back the
            // animation it made.
            var animation = await ModelAction.Execute(
                ProjectContext,
                session => CreateAnimation(session, target));
            await Dispatcher.InvokeAsync(() =>
            {
                // Selection must come first: the rename highlight and the editor jump below both
                // act on SelectionProvider.SelectedItem, which is the new item only if Collection
                // already holds a view model for it at this point.
                SelectNewAnimation(animation);
                SelectionProvider.SelectedItem.RenameMode = RenameMode.ForceHighlight;
                IsExpanded = true; // make sure the list is expanded to see new animation
                OpenAnimationEditor(); // automatically open animation editor
            });
        }

        protected abstract IViewTransitionAnimation CreateAnimation(IWriteSession session, WidgetOrTemplate target);

        private void OpenAnimationEditor()
        {
            var workbench = this.FindTypedViewModel<IWorkbenchViewModel>();
            _navigationController.JumpTo(SelectionProvider.SelectedItem.ViewTransitionAnimation, workbench);
            workbench.ActivePart = this.FindTypedViewModel<VtaComponentViewModel>();
        }

        private void JumpToSource() 
        {
            var workbench = this.FindTypedViewModel<IWorkbenchViewModel>();
            _navigationController.JumpTo(Source.Element, workbench);
        }

        /// <summary>
        /// After the model change, every item refreshes its order and the moved animation is
        /// selected again, both on the dispatcher.
        /// </summary>
        protected async void ChangeOrder(IViewTransitionAnimation vta, int order)
        {
            await ModelAction.Execute(
                ProjectContext,
                session => VtaService.ChangeOrderForAnimation(session, ProjectContext, vta, order));
            RequestFocus();
            await Dispatcher.InvokeAsync(() =>
            {
                UpdateOrder();
                SelectNewAnimation(vta);
            });
        }

        private void RequestFocus()
        {
            SelectionProvider.SelectedItem?.FocusTrigger.RequestFocus();
        }

        private void UpdateOrder()
        {
            foreach (var viewModel in Collection)
            {
                viewModel.UpdateOrder();
            }
        }

        private void AddAnimation()
        {
            // A null target is handed to CreateAnimation, and the task is not awaited, so the
            // command returns at once.
            CreateAnimationInternal(null).FireAndForget();
        }

        private void SelectNewAnimation(IViewTransitionAnimation animation)
        {
            // Matches on the model animation with Equals; when nothing matches, the current
            // selection is left unchanged.
            if (Collection.FirstOrDefault(v => Equals(v.ViewTransitionAnimation, animation)) is TViewModel viewModel)
            {
                //conversion is save:
                //Collection of TViewModel must only contain items of exact type
                SelectionProvider.SelectedItem = (IViewTransitionAnimationViewModel)viewModel;
            }
        }

        /// <summary>
        /// Subscribing after Collection is replaced attaches the handler to the new collection; a
        /// non-empty list starts expanded, an empty one collapsed.
        /// </summary>
        public void Init(IViewTransitionAnimationConfiguration viewTransitionAnimationConfiguration)
        {
            Collection = CreateCollection(viewTransitionAnimationConfiguration);
            SubscribeOnCollectionChanged();
            var hasAnimations = Collection.Any();
            IsExpanded = hasAnimations;
            HasItems = hasAnimations;
        }

        protected abstract IEnumerable<TViewModel> CreateCollection(IViewTransitionAnimationConfiguration viewTransitionAnimationConfiguration);

        private void DisposeCollection()
        {
            // Unsubscribing before disposal keeps change events from the old items out of
            // OnCollectionChanged; the Collection reference itself is kept.
            UnsubscribeCollectionChanged();
            Collection?.DisposeEnumerable();
            IsExpanded = false;
            HasItems = false;
        }

        public void Dispose()
        {
            NotificationService.Register<INamespace>(
                ProjectContext.Project.RootNamespace,
                null,
                e => e.ViewTransitionAnimationConfigurations,
                OnConfigurationItemsChanged);

            DisposeCollection();
        }

        /// <summary>
        /// One event can hit both branches, as when a configuration for Source is replaced; the
        /// teardown is queued before the Init that rebuilds the list.
        /// </summary>
        private void OnConfigurationItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //remove animation of target which has been removed
            var removedVtaConfigs = e.OldItems?.OfType<IViewTransitionAnimationConfiguration>();
            var vtaConfiguration = removedVtaConfigs?.FindConfiguration(Source);
            if (vtaConfiguration != null)
            {
                Dispatcher.InvokeAsync(DisposeCollection);
            }

            //collect animation of target which has been added
            var addedVtaConfigs = e.NewItems?.OfType<IViewTransitionAnimationConfiguration>();
            var addedVtaConfig = addedVtaConfigs?.FindConfiguration(Source);
            if (addedVtaConfig != null)
            {
                Dispatcher.InvokeAsync(() => Init(addedVtaConfig));
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions expand the list; a removal leaves IsExpanded alone even when the list
            // becomes empty, while HasItems below follows every change.
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                OnRemove(e);
            }

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                IsExpanded = Collection.Any();
            }

            UpdateOrder();

            HasItems = Collection.Any();
        }
        
        /// <summary>
        /// Repairs the selection only when the selected item is of this list's type. An empty list
        /// clears it, and an item still present keeps it. Otherwise the item at the removed index
        /// is chosen, clamped to the last one. Example: with three items and the selected last one
        /// (index 2) removed, Count is 2, and Math.Min(2, 1) selects index 1.
        /// </summary>
        private void OnRemove(NotifyCollectionChangedEventArgs e)
        {
            if (SelectionProvider.SelectedItem is not TViewModel)
                return;

            if (Collection.IsEmpty())
            {
                SelectionProvider.SelectedItem = null;
                return;
            }

            if (Collection.Contains(SelectionProvider.SelectedItem))
            {
                return;
            }

            SelectionProvider.SelectedItem =
                Collection.ElementAt(Math.Min(e.OldStartingIndex, Collection.Count() - 1));
        }

        private void SubscribeOnCollectionChanged()
        {
            // A collection that raises no change events is never watched, so HasItems and
            // IsExpanded then change only through Init and DisposeCollection.
            if (Collection is INotifyCollectionChanged notifyCollectionChanged)
            {
                notifyCollectionChanged.CollectionChanged += OnCollectionChanged;
            }
        }

        private void UnsubscribeCollectionChanged()
        {
            if (Collection is INotifyCollectionChanged notifyCollectionChanged)
            {
                notifyCollectionChanged.CollectionChanged -= OnCollectionChanged;
            }
        }
    }
}
