/*
 * Keeps the list of animation container widgets for the animation editor, grouped and live-sorted
 * in a collection view, and one selected container, for which a new container view model is built
 * through the factory. Init has to supply the project context and the selection callback before
 * any container is selected, because selecting publishes through that callback. UpdateAnimations
 * replaces the whole list and then keeps or resets the selection, and UpdateSelection maps a
 * studio selection back onto a container, a property row or a curve. When the selected container's
 * parent is a change animation, changes to its target rebuild the container view model on the
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using System.ComponentModel.Composition;
using System.ComponentModel;
using System.Linq;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Exported as IAnimationEditorViewModel. The importing constructor supplies the dispatcher and
    /// the factory, and Init supplies the rest.
    /// </summary>
    [Export(typeof(IAnimationEditorViewModel))]
    internal class AnimationEditorViewModel : Ui.Mvvm.ViewModel, IAnimationEditorViewModel
    {
        private readonly IDispatcher _dispatcher;
        private readonly IAnimationEditorViewModelFactory _viewModelFactory;
        /// <summary>
        /// Null until Init is called, and invoked directly whenever a non-null container is
        /// selected.
        /// </summary>
        private Action<ModelSelection> _publishSelectionAction;
        private IProjectContext _projectContext;
        private bool _isExpanded;
        private AnimationViewModel _selectedAnimationContainer;
        /// <summary>
        /// Null until the first UpdateAnimations call; UpdateSelection returns early while it is
        /// null. The list is replaced as a whole, and its old items are disposed first.
        /// </summary>
        private IList<AnimationViewModel> _animations;
        private IWidget _rootWidget;

        private IList<AnimationViewModel> Animations
        {
            get => _animations;
            set => SetProperty(ref _animations, value);
        }

        private ICollectionView _animationCollection;
        private IAnimationContainerViewModel _container;

        private bool _isVisible;

        public bool IsVisible
        {
            get => _isVisible;
            private set => SetProperty(ref _isVisible, value);
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }

        public AnimationViewModel SelectedAnimationContainer
        {
            get => _selectedAnimationContainer;
            set
            {
                var oldContainer = _selectedAnimationContainer;
                // The order matters here. The new container view model is built first, and the
                // Container setter disposes the old one. Only then are the old container's
                // handlers removed. A null value clears Container without publishing or
                // subscribing.
                if (SetProperty(ref _selectedAnimationContainer, value))
                {
                    SetAnimationContainerVm();
                    UnsubscribeOldAnimationContainer(oldContainer);
                    if (_selectedAnimationContainer == null)
                    {
                        return;
                    }

                    PublishSelection();
                    SubscribeToNewAnimationContainer();
                }
            }
        }

        private void PublishSelection()
        {
            _publishSelectionAction(
                ModelSelection.FromParts(_selectedAnimationContainer.AnimationContainerWidget));
        }

        /// <summary>
        /// Acts only when the container's widget has a change animation as parent. A null container
        /// also leads to the early return. It removes from the same template or widget and target
        /// that SubscribeToNewAnimationContainer used. If the target changed in between, the
        /// handlers on the earlier objects stay attached.
        /// </summary>
        private void UnsubscribeOldAnimationContainer(AnimationViewModel container)
        {
            if (!(container?.AnimationContainerWidget.Parent is IChangeAnimation changeAnimation))
            {
                return;
            }

            var vtaTemplateOrWidget = GetVtaTemplateOrWidget(changeAnimation);
            if (vtaTemplateOrWidget != null)
            {
                vtaTemplateOrWidget.LifeCycleChanged -= TargetLifeCycleChanged;
            }
            if (changeAnimation.Target != null)
            {
                ((INotifyPropertyChanged)changeAnimation.Target).PropertyChanged -=
                    ChangeAnimationOnPropertyChanged;
                changeAnimation.Target.LifeCycleChanged -= TargetLifeCycleChanged;
            }
        }

        private void SubscribeToNewAnimationContainer()
        {
            if (!(_selectedAnimationContainer?.AnimationContainerWidget.Parent is IChangeAnimation changeAnimation))
            {
                return;
            }

            if (_selectedAnimationContainer != null)
            {
                var vtaTemplateOrWidget = GetVtaTemplateOrWidget(changeAnimation);
                if (vtaTemplateOrWidget != null)
                {
                    vtaTemplateOrWidget.LifeCycleChanged += TargetLifeCycleChanged;
                }
                if (changeAnimation.Target != null)
                {
                    ((INotifyPropertyChanged)changeAnimation.Target).PropertyChanged +=
                        ChangeAnimationOnPropertyChanged;
                    changeAnimation.Target.LifeCycleChanged += TargetLifeCycleChanged;
                }
            }
        }

        /// <summary>
        /// Any life cycle change of the target or its template rebuilds the container view model on
        /// the dispatcher. The old view model is disposed through the Container setter.
        /// </summary>
        private void TargetLifeCycleChanged(object sender,
            LifeCycleEventArgs lifeCycleEventArgs)
        {
            _dispatcher.InvokeAsync(SetAnimationContainerVm);
        }

        private static IModelElement GetVtaTemplateOrWidget(IChangeAnimation changeAnimation)
        {
            // Returns null when the change animation has no target.
            return changeAnimation.Target?.Value.GetVtaTemplateOrWidget();
        }

        private void ChangeAnimationOnPropertyChanged(object sender,
            PropertyChangedEventArgs propertyChangedEventArgs)
        {
            _dispatcher.InvokeAsync(SetAnimationContainerVm);
        }

        private void SetAnimationContainerVm()
        {
            // Creates a new view model on every call, even for the same container, and passes this
            // editor along to the factory.
            Container = _selectedAnimationContainer == null
                ? null
                : _viewModelFactory.CreateAnimationContainerViewModel(_projectContext,
                    _selectedAnimationContainer.AnimationContainerWidget, _publishSelectionAction, this);
        }

        public IAnimationContainerViewModel Container
        {
            get => _container;
            set
            {
                var oldVm = _container;
                // The previous view model is disposed only when the value really changes.
                // Assigning the same instance again disposes nothing.
                if (SetProperty(ref _container, value))
                {
                    oldVm?.Dispose();
                }
            }
        }

        public IWidget RootWidget
        {
            get => _rootWidget;
            set
            {
                if (SetProperty(ref _rootWidget, value))
                {
                    if (_rootWidget == null)
                    {
                        return;
                    }

                    // A new non-null root selects the first container, or null when the list is
                    // missing or empty. Setting the root to null leaves the selection as it is.
                    SelectedAnimationContainer = Animations?.FirstOrDefault();
                }

            }
        }

        public ICollectionView AnimationCollection
        {
            get => _animationCollection;
            set => SetProperty(ref _animationCollection, value);
        }

        [ImportingConstructor]
        public AnimationEditorViewModel(IDispatcher dispatcher, IAnimationEditorViewModelFactory viewModelFactory)
        {
            _dispatcher = dispatcher;
            _viewModelFactory = viewModelFactory;
            IsExpanded = false;
            Container = null;
        }

        /// <summary>
        /// Removes the selected container's handlers and disposes the container view model and the
        /// list. SelectedAnimationContainer itself is not cleared.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeOldAnimationContainer(SelectedAnimationContainer);
            Container = null;
            ListUtils.DisposeEnumerable(Animations);
            IsVisible = false;
        }

        public void Init(IProjectContext projectContext, Action<ModelSelection> publishSelectionAction)
        {
            _projectContext = projectContext;
            _publishSelectionAction = publishSelectionAction;
        }

        public void UpdateSelection(ModelSelection selection)
        {
            if (Animations == null)
            {
                return;
            }

            if (Container == null)
            {
                return;
            }

            // An empty selection clears the row selection in the current container.
            if (!selection.Any())
            {
                Container.UpdateSelectionForWidget(null);
                return;
            }

            var modelPart = selection.FirstOrDefault();

            if (modelPart is IViewTransitionAnimation viewTransitionAnimation)
            {
                // A view transition animation is replaced by its Animation element, so the lookups
                // below start from that element.
                modelPart = viewTransitionAnimation.Animation;
            }

            // This may be null. The later steps either return false for null or pass it on, and
            // passing null to UpdateSelectionForWidget clears the row.
            var propertyContainer = modelPart.GetNearest<IPropertyContainer>();

            // Tried in a fixed order: a property handle first, then the container itself, then a
            // curve inside a listed container, and finally a plain row lookup in the current
            // container.
            if (TryToSelectAnimatedProperty(modelPart, propertyContainer))
            {
                return;
            }

            if (TryToSelectAnimationContainer(propertyContainer))
            {
                return;
            }

            if (TryToSelectCurve(propertyContainer))
            {
                return;
            }

            Container.UpdateSelectionForWidget(propertyContainer);
        }

        /// <summary>
        /// Selects the property row within the current container view model and never switches
        /// containers.
        /// </summary>
        private bool TryToSelectAnimatedProperty(IModelPart modelPart, IPropertyContainer propertyContainer)
        {
            var widgetPropertyHandle = modelPart.GetNearest<IWidgetPropertyHandle>();
            if (widgetPropertyHandle == null)
            {
                return false;
            }

            Container.UpdateSelectionForProperty(propertyContainer, widgetPropertyHandle);
            return true;
        }

        private bool TryToSelectCurve(IPropertyContainer propertyContainer)
        {
            var animationContainerWidget = propertyContainer?.Parent as IWidget;
            if (animationContainerWidget == null)
            {
                return false;
            }

            // A curve is recognised by its parent being one of the listed container widgets.
            // Selecting that container synchronously replaces Container, so the curve is then
            // selected in the new view model.
            var viewModel = Animations.FirstOrDefault(container =>
                container.AnimationContainerWidget.Equals(animationContainerWidget));
            if (viewModel == null)
            {
                return false;
            }

            SelectAnimationContainerWithExpansion(viewModel);
            Container.UpdateSelectionForWidget(propertyContainer);
            return true;
        }

        /// <summary>
        /// Matches when the selected element is itself one of the listed container widgets.
        /// </summary>
        private bool TryToSelectAnimationContainer(IPropertyContainer propertyContainer)
        {
            if (propertyContainer == null)
            {
                return false;
            }

            var viewModel = Animations.FirstOrDefault(container =>
                container.AnimationContainerWidget.Equals(propertyContainer));
            if (viewModel == null)
            {
                return false;
            }

            SelectAnimationContainerWithExpansion(viewModel);
            return true;
        }

        private void SelectAnimationContainerWithExpansion(AnimationViewModel container)
        {
            SelectedAnimationContainer = container;
            IsExpanded = true;
        }

        public void UpdateAnimations(IEnumerable<IWidget> animations)
        {
            // A null list is ignored, and the current list, view and selection stay as they are.
            if (animations == null)
            {
                return;
            }

            ListUtils.DisposeEnumerable(Animations);
            Animations = animations.Select(CreateAnimationViewModel).ToList();
            AnimationCollection = CreateAnimationCollectionView();

            // Visibility and expansion both follow whether the new list has any containers.
            IsVisible = Animations.Any();
            IsExpanded = Animations.Any();
            var oldSelection = SelectedAnimationContainer;
            // The old selection is kept only if the new list contains it; otherwise it is set to
            // null, which clears Container and removes its handlers. The first container is then
            // selected, and it stays null when the list is empty.
            CancelSelection(oldSelection);
            TryToSelectFirstContainer();
        }

        private void TryToSelectFirstContainer()
        {
            if (SelectedAnimationContainer == null)
            {
                SelectedAnimationContainer = Animations.FirstOrDefault();
            }
        }

        private ICollectionView CreateAnimationCollectionView()
        {
            // The default view of a list source is a ListCollectionView. Because every
            // UpdateAnimations call creates a new list, it also gets a new view.
            var collectionView = (ListCollectionView)CollectionViewSource.GetDefaultView(Animations);
            collectionView.GroupDescriptions.Add(new PropertyGroupDescription(nameof(AnimationViewModel.Group)));
            // Live sorting re-sorts items when Group or the widget name changes, and the custom
            // comparer decides the order.
            collectionView.IsLiveSorting = true;
            collectionView.LiveSortingProperties.Add(nameof(AnimationViewModel.Group));
            collectionView.LiveSortingProperties.Add(
                $"{nameof(AnimationViewModel.AnimationContainerWidget)}.{nameof(IElement.Name)}");
            collectionView.CustomSort = new AnimationViewModelComparer();
            return collectionView;
        }

        private void CancelSelection(AnimationViewModel oldSelection)
        {
            if (!Animations.Contains(oldSelection))
            {
                SelectedAnimationContainer = null;
            }
        }

        private AnimationViewModel CreateAnimationViewModel(IWidget widget)
        {
            // Each container view model gets a callback it can use to ask for the collection view
            // to be refreshed.
            return new AnimationViewModel(widget, RefreshAnimationCollection);
        }

        private void RefreshAnimationCollection()
        {
            // The refresh runs on the dispatcher and uses whichever collection view is current
            // when it runs.
            _dispatcher.InvokeAsync(() => { AnimationCollection.Refresh(); });
        }
    }
}
