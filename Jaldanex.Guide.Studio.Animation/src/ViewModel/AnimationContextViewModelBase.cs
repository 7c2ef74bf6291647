/*
 * Keeps the animation editor's tree of animated properties for one animation container in step
 * with that container's curve widgets. At construction the child curves that pass the filter are
 * wrapped in curve view models and grouped by animation target, with every broken curve sharing
 * one null-keyed group, into property rows that are live-sorted for display. Later changes, either
 * to the container's children or to a single curve's target, go through UpdateAnimationCurves,
 * which on the dispatcher removes old curves before adding new ones. Rows are created when their
 * first curve arrives and disposed when their last one leaves. Visibility is recomputed whenever
 * rows change or the visual animation target's life cycle changes, and Dispose undoes every
 * subscription.
 */
namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Data;
    using System.Windows.Input;
    using Prism.Commands;
    using Jaldanex.Guide.Studio.Model.Elements;
    using Jaldanex.Guide.Studio.Model.Elements.Value;
    using Jaldanex.Guide.Studio.Model.Elements.Widget;
    using Jaldanex.Guide.Studio.Model.Actions.Widget;
    using Editor.Property.Links;
    using Utilities;
    using Workbench.Selection;
    using Ui.Mvvm;
    using Guide.Utilities;

    /// <summary>
    /// Base view model for the animation editor.
    /// </summary>
    internal abstract class AnimationContextViewModelBase : AnimationTreeGridRowViewModel, IDisposable
    {
        protected readonly IProjectContext ProjectContext;

        protected readonly IWindowManager WindowManager;

        protected readonly IWidgetService WidgetService;

        protected readonly IAnimationContainerViewModelInternal AnimationContainerViewModel;

        /// <summary>
        /// Filter applied to the container's children at construction and to newly added widgets;
        /// removals are matched by equality and do not use it.
        /// </summary>
        private readonly Func<IWidget, bool> _canBeAdded;

        private readonly IAnimationEditorViewModelFactory _viewModelFactory;

        private readonly IDispatcher _dispatcher;

        /// <summary>
        /// Gets all animated properties belonging to curves.
        /// </summary>
        public ObservableCollection<AnimatedPropertyViewModelBase> AnimatedProperties { get; }

        /// <summary>
        /// Gets the animation container.
        /// </summary>
        public IWidget AnimationContainer { get; }

        /// <summary>
        /// Gets the selected widget tree.
        /// </summary>
        public IWidget WidgetTree { get; }

        /// <summary>
        /// Taken from the widget tree in the constructor and may be null, in which case visibility
        /// depends only on rows existing and the selection is empty.
        /// </summary>
        public INamedModelElement VisualAnimationTarget { get; set; }

        public object Header { get; protected set; }

        /// <summary>
        /// Gets the command to open a target overlay. Parameter, an anchor object for the overlay.
        /// </summary>
        public ICommand OpenOverlayCommand { get; }

        /// <summary>
        /// Returns if there are any animation target to list.
        /// </summary>
        public bool CanAddProperties => WidgetTree != null;

        /// <summary>
        /// Gets the header for the context menu corresponding to the view model.
        /// </summary>
        public object ContextMenuHeader { get; protected set; }

        /// <summary>
        /// Raised when the animation target of one of this view model's curves has been updated.
        /// </summary>
        public event EventHandler<NotifyCollectionChangedEventArgs> CurveTargetUpdated;

        protected AnimationContextViewModelBase(IProjectContext projectContext, IWidget animationContainer, IWidget widgetTree, Func<IWidget, bool> canBeAdded, 
            IAnimationContainerViewModelInternal animationContainerViewModel, IWidgetService widgetService, IWindowManager windowManager, IAnimationEditorViewModelFactory viewModelFactory, IDispatcher dispatcher)
        {
            _canBeAdded = canBeAdded;
            _viewModelFactory = viewModelFactory;
            _dispatcher = dispatcher;
            // Rows for a context start expanded.
            IsExpanded = true;
            ProjectContext = projectContext;
            AnimationContainer = animationContainer;
            WidgetTree = widgetTree;
            AnimationContainerViewModel = animationContainerViewModel;
            WidgetService = widgetService;
            WindowManager = windowManager;
            // Must be assigned before SubscribeListeners and UpdateVisibility below, which both
            // read it.
            VisualAnimationTarget = widgetTree.GetVtaTemplateOrWidget();

            OpenOverlayCommand = new DelegateCommand<object>(OpenOverlay);
            // The collection has to exist before it is configured, subscribed to and used for
            // visibility, so these four steps keep this order.
            AnimatedProperties = CreateAnimatedProperties();

            ConfigureAnimatedPropertiesCollectionView(AnimatedProperties);
            SubscribeListeners();
            UpdateVisibility();
        }

        /// <summary>
        /// Grouping uses the target key as group key and the factory as result selector, so each
        /// distinct target becomes one row holding all its curves. For example, two curves on
        /// property A plus one broken curve give two rows: A with two curves and a broken-link row
        /// with one.
        /// </summary>
        private ObservableCollection<AnimatedPropertyViewModelBase> CreateAnimatedProperties()
        {
            var animatedValueViewModels = GetCurves()
                .GroupBy(GetAnimationTargetKey, CreateAnimatedValueViewModel)
                .ToObservableCollection();
            return animatedValueViewModels;
        }

        /// <summary>
        /// Broken curves all map to a null key, so they land in one group that
        /// CreateAnimatedValueViewModel turns into the broken-link row.
        /// </summary>
        private ModelValue GetAnimationTargetKey(AnimationCurveViewModel curveViewModel)
        {
            return AnimationEditorViewModelFactory.IsBrokenCategory(curveViewModel.Curve) ? null : curveViewModel.AnimationTarget;
        }

        private void SubscribeListeners()
        {
            AnimatedProperties.CollectionChanged += OnCollectionChanged;

            if (VisualAnimationTarget != null)
            {
                VisualAnimationTarget.LifeCycleChanged += OnLifeCycleChanged;
            }

            // Dispose makes the same call with the first two arguments swapped.
            NotificationService.Register<IWidget>(null, AnimationContainer, w => w.GetChildren(), OnAnimationCurvesChanged);
        }

        /// <summary>
        /// Updates the curves list in the view model such that the removed curves of the given change are removed and the added ones are added.
        /// </summary>
        public void UpdateAnimationCurves(NotifyCollectionChangedEventArgs args)
        {
            // The work is queued on the dispatcher rather than run inline. Removing before adding
            // means a widget listed in both OldItems and NewItems gets a fresh curve view model
            // regrouped under its current target.
            _dispatcher.InvokeAsync(() =>
            {
                if (AnimatedProperties == null) return;

                RemoveCurves(args);
                AddCurves(args);
            });
        }

        public void Dispose()
        {
            foreach (var animationPropertyViewModel in AnimatedProperties)
            {
                DisposeAnimationPropertyViewModel(animationPropertyViewModel);
            }
            AnimatedProperties.CollectionChanged -= OnCollectionChanged;

            if (VisualAnimationTarget != null)
            {
                VisualAnimationTarget.LifeCycleChanged -= OnLifeCycleChanged;
            }

            // Mirrors the registration in SubscribeListeners with the first two arguments swapped.
            NotificationService.Register<IWidget>(AnimationContainer, null, w => w.GetChildren(), OnAnimationCurvesChanged);

            // Detaches this row from its parent in the tree.
            Parent = null;
        }

        protected void CloseChooserDialog(AbstractLinkViewModel viewModel)
        {
            // close with OK
            WindowManager.SetDialogResultAndCloseWindow(true, viewModel);
            // Disposed only after the window has been closed with a true result.
            viewModel.Dispose();
        }

        protected void DiscardLinkOverlay(AbstractLinkViewModel viewModel)
        {
            // Same as CloseChooserDialog but closes with a false result.
            WindowManager.SetDialogResultAndCloseWindow(false, viewModel);
            viewModel.Dispose();
        }

        /// <summary>
        /// Opens an overlay to add or replace the target.
        /// </summary>
        /// <param name="anchor">An object specifying an anchor for the overlay window.</param>
        protected abstract void OpenOverlay(object anchor);

        private void OnLifeCycleChanged(object sender, LifeCycleEventArgs e)
        {
            UpdateVisibility();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateVisibility();
        }

        /// <summary>
        /// Visible only when at least one property row exists and, if there is a visual animation
        /// target, that target reports IsValid.
        /// </summary>
        private void UpdateVisibility()
        {
            if (VisualAnimationTarget == null)
            {
                IsVisible = AnimatedProperties.Any();
            }
            else
            {
                IsVisible = AnimatedProperties.Any() && VisualAnimationTarget.IsValid();
            }
        }

        private void OnAnimationCurvesChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            UpdateAnimationCurves(args);
        }

        private void AddCurves(NotifyCollectionChangedEventArgs args)
        {
            // A change without new items, such as a pure removal, leaves nothing to add.
            var addedValues = args.NewItems;
            if (addedValues == null)
            {
                return;
            }

            // Items that are not widgets or that fail the filter are skipped.
            foreach (var curve in addedValues.OfType<IWidget>().Where(_canBeAdded))
            {
                AddCurveViewModel(curve);
            }
        }

        private void AddCurveViewModel(IWidget curve)
        {
            var curveViewModel = CreateCurveViewModel(curve);
            AddCurveViewModel(curveViewModel);
        }

        private void AddCurveViewModel(AnimationCurveViewModel curveViewModel)
        {
            // Finds or creates the row and sets it as the curve's parent before the curve joins
            // that row's list.
            var animatedPropertyViewModel = GetAnimatedPropertyViewModelForCurve(curveViewModel);

            curveViewModel.Parent = animatedPropertyViewModel;
            animatedPropertyViewModel.Curves.Add(curveViewModel);
        }

        private AnimatedPropertyViewModelBase GetAnimatedPropertyViewModelForCurve(AnimationCurveViewModel curveViewModel)
        {
            // Broken curves go to the single broken-link row; all others go to the row whose
            // target equals the curve's target.
            bool isBroken = AnimationEditorViewModelFactory.IsBrokenCategory(curveViewModel.Curve);
            var animatedPropertyViewModel =
                isBroken ? GetBrokenLinkPropertyViewModel() : GetAnimatedPropertyViewModel(curveViewModel.AnimationTarget);
            // No matching row yet, so an empty one is created with the same null-or-target key
            // used in the initial grouping and added, where live sorting places it.
            if (animatedPropertyViewModel == null)
            {
                ModelValue modelValue = isBroken ? null : curveViewModel.AnimationTarget;
                animatedPropertyViewModel = CreateAnimatedValueViewModel(modelValue, Enumerable.Empty<AnimationCurveViewModel>());
                AnimatedProperties.Add(animatedPropertyViewModel);
            }

            return animatedPropertyViewModel;
        }

        private AnimatedPropertyViewModelBase GetAnimatedPropertyViewModel(ModelValue animationTarget)
        {
            return AnimatedProperties.FirstOrDefault(ap => Equals(ap.AnimationTarget, animationTarget));
        }

        private AnimatedPropertyViewModelBase GetBrokenLinkPropertyViewModel()
        {
            return AnimatedProperties.OfType<AnimatedBrokenLinkPropertyViewModel>().FirstOrDefault();
        }

        private void RemoveCurves(NotifyCollectionChangedEventArgs args)
        {
            var removedValues = args.OldItems;
            if (removedValues == null)
            {
                return;
            }

            // Non-widget items in OldItems are ignored.
            foreach (var curve in removedValues.OfType<IWidget>())
            {
                RemoveCurveFromViewModel(curve);
            }
        }

        /// <summary>
        /// Each widget is searched across all rows by equality. The first match is removed and its
        /// view model unsubscribed and disposed, and a row left with no curves is removed and
        /// disposed too.
        /// </summary>
        private void RemoveCurveFromViewModel(IWidget searchedCurve)
        {
            foreach (var animatedPropertyViewModel in AnimatedProperties)
            {
                var targetViewModel = animatedPropertyViewModel.Curves.FirstOrDefault(cvm => Equals(cvm.Curve, searchedCurve));
                if (targetViewModel != null)
                {
                    animatedPropertyViewModel.Curves.Remove(targetViewModel);
                    DisposeAnimationCurveViewModel(targetViewModel);
                    if (animatedPropertyViewModel.Curves.Count == 0)
                    {
                        AnimatedProperties.Remove(animatedPropertyViewModel);
                        DisposeAnimationPropertyViewModel(animatedPropertyViewModel);
                    }
                    // Leaving the loop right away is needed because AnimatedProperties may just
                    // have been modified, and enumerating it further would throw.
                    break;
                }
            }
        }

        private static void ConfigureAnimatedPropertiesCollectionView(IEnumerable<AnimatedPropertyViewModelBase> animatedProperties)
        {
            // The cast relies on the default view of an IList source being a ListCollectionView.
            // This configures the shared default view, so any binding to the collection gets this
            // sort.
            ListCollectionView listCollectionView = (ListCollectionView)CollectionViewSource.GetDefaultView(animatedProperties);
            // Live sorting re-sorts a row when its DisplayName changes, using
            // AnimationTargetComparer as the order.
            listCollectionView.IsLiveSorting = true;
            listCollectionView.LiveSortingProperties.Add(nameof(AnimatedPropertyViewModelBase.DisplayName));
            listCollectionView.CustomSort = new AnimationTargetComparer();
        }

        /// <summary>
        /// A null target yields the broken-link row, a property link gets a property row and a
        /// datapool link gets a datapool row. Any other ModelValue type yields null.
        /// </summary>
        private AnimatedPropertyViewModelBase CreateAnimatedValueViewModel(ModelValue target,
            IEnumerable<AnimationCurveViewModel> curves)
        {
            if (target == null)
            {
                return _viewModelFactory.CreateAnimatedBrokenLinkPropertyViewModel(ProjectContext, AnimationContainer,
                    curves,
                    this);
            }

            if (target is PropertyLinkModelValue)
            {
                return _viewModelFactory.CreateAnimatedPropertyViewModel(ProjectContext, AnimationContainer, curves,
                    target, AnimationContainerViewModel, this);
            }

            if (target is DatapoolLinkModelValue)
            {
                return _viewModelFactory.CreateAnimatedDatapoolViewModel(ProjectContext, AnimationContainer, curves,
                    target, WidgetService, AnimationContainerViewModel);
            }

            return null;
        }

        private AnimationCurveViewModel CreateCurveViewModel(IWidget curveWidget)
        {
            var curveTarget = curveWidget.GetCurveTarget();
            // Each curve view model is subscribed as soon as it is created, so its target updates
            // are handled, and DisposeAnimationCurveViewModel unsubscribes it.
            AnimationCurveViewModel curveViewModel = _viewModelFactory.CreateAnimationCurveViewModel(curveWidget, curveTarget, ProjectContext);
            SubscribeUpdateOnCurveViewModel(curveViewModel);

            return curveViewModel;
        }

        /// <summary>
        /// Deferred: each enumeration creates and subscribes a new set of curve view models, and it
        /// is enumerated once, during the grouping in CreateAnimatedProperties.
        /// </summary>
        private IEnumerable<AnimationCurveViewModel> GetCurves()
        {
            return AnimationContainer.GetChildren()
                .Where(_canBeAdded)
                .Select(CreateCurveViewModel);
        }

        private void SubscribeUpdateOnCurveViewModel(AnimationCurveViewModel curveViewModel)
        {
            curveViewModel.CurveTargetUpdated += OnCurveTargetUpdated;
        }

        /// <summary>
        /// Curves are unsubscribed and disposed before their row is disposed.
        /// </summary>
        private void DisposeAnimationPropertyViewModel(AnimatedPropertyViewModelBase animatedProperty)
        {
            foreach (var curveViewModel in animatedProperty.Curves)
            {
                DisposeAnimationCurveViewModel(curveViewModel);
            }
            animatedProperty.Dispose();
        }

        private void DisposeAnimationCurveViewModel(AnimationCurveViewModel curve)
        {
            curve.CurveTargetUpdated-= OnCurveTargetUpdated;
            curve.Dispose();
        }

        /// <summary>
        /// Regroups the changed curve here, then re-raises the same arguments with this view model
        /// as sender.
        /// </summary>
        private void OnCurveTargetUpdated(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateAnimationCurves(e);
            CurveTargetUpdated?.Invoke(this, e);
        }

        internal override ModelSelection GetSelection()
        {
            // Selecting this row selects its visual animation target, or nothing when there is
            // none.
            return VisualAnimationTarget != null ? ModelSelection.FromParts(VisualAnimationTarget) : ModelSelection.Empty;
        }
    }
}
