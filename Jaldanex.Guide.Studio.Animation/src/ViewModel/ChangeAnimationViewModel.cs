/*
 * Presents one change animation in the animation list, including its current target element and
 * whether that target is still usable. `Target` and `IsTargetAvailable` are refreshed through
 * `NotificationService` registrations on the animation and on its `Target` reference, and through
 * a `LifeCycleChanged` subscription on the resolved target. `ChangeTargetCommand` hands picking a
 * new target to the overlay controller. `Dispose` reverses every subscription. Ordering and
 * sibling queries read the parent config's `ChangeAnimations` list.
 */
namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;

    using Jaldanex.Guide.Studio.Animation;
    using Jaldanex.Guide.Studio.Animation.Controller;
    using Jaldanex.Guide.Studio.Controller;
    using Jaldanex.Guide.Studio.Editor.Property.Editor;
    using Jaldanex.Guide.Studio.Model.Actions;
    using Jaldanex.Guide.Studio.Model.Elements;
    using Jaldanex.Guide.Studio.Model.Elements.Widget;
    using Jaldanex.Guide.Studio.Utilities;
    using Jaldanex.Guide.Ui.ViewModels;
    using Jaldanex.Guide.Utilities;

    using Prism.Commands;
    internal class ChangeAnimationViewModel : AbstractViewTransitionAnimationViewModel, IChangeAnimationViewModel
    {
        /// <summary>
        /// Handed to the overlay controller as the view or template the animation starts from.
        /// </summary>
        private readonly WidgetOrTemplate _source;
        private readonly IProjectContext _projectContext;
        private readonly IChangeAnimationOverlayController _changeAnimationOverlayController;

        /// <summary>
        /// The element currently subscribed to `LifeCycleChanged`; it must be unsubscribed before
        /// it is replaced.
        /// </summary>
        private INamedModelElement _target;
        private bool _isTargetAvailable;

        public ChangeAnimationViewModel(
            IChangeAnimation changeAnimation,
            WidgetOrTemplate source,
            IProjectContext projectContext,
            Action<IViewTransitionAnimation, int> changeOrderAction,
            IChangeAnimationOverlayController changeAnimationOverlayController,
            IMenuFactory menuFactory,
            IRenameController renameController,
            IValueEditorProvider valueEditorProvider,
            IModelElementService modelElementService,
            IDispatcher dispatcher)
            : base(changeAnimation, menuFactory, projectContext, renameController, changeOrderAction, valueEditorProvider, modelElementService, dispatcher)
        {
            this._source = source;
            this._projectContext = projectContext;
            this._changeAnimationOverlayController = changeAnimationOverlayController;

            this.ChangeTargetCommand = new DelegateCommand<object>(this.OnChangeTarget);

            // Resolves the initial target before change notifications are wired up.
            this.UpdateTarget();

            // `Register(old, new, handler)` with a null old source subscribes; `Dispose` swaps the
            // arguments to unsubscribe.
            NotificationService.Register<IChangeAnimation>(null, this.ChangeAnimation, this.OnChangeAnimationChanged);
            NotificationService.Register<IChildOrReference<IWidget>>(null, this.ChangeAnimation.Target, this.OnTargetChanged);
        }

        public INamedModelElement Target
        {
            get => this._target;
            private set => this.SetProperty(ref this._target, value);
        }

        public bool IsTargetAvailable
        {
            get => this._isTargetAvailable;
            set => this.SetProperty(ref this._isTargetAvailable, value);
        }

        public ICommand ChangeTargetCommand { get; }

        private IChangeAnimation ChangeAnimation => (IChangeAnimation)this.ViewTransitionAnimation;

        public override void UpdateOrder()
        {
            var vtaConfig = this.GetParentAsVtaConfig();
            // `OldOrder` is set equal to `Order`, so both agree after the refresh.
            this.Order = vtaConfig.ChangeAnimations.IndexOf(this.ViewTransitionAnimation as IChangeAnimation);
            this.OldOrder = this.Order;
        }

        public override void Dispose()
        {
            // Passing the current source as old and null as new removes the handlers added in the
            // constructor.
            NotificationService.Register<IChangeAnimation>(this.ChangeAnimation, null, this.OnChangeAnimationChanged);
            NotificationService.Register<IChildOrReference<IWidget>>(this.ChangeAnimation.Target, null,  this.OnTargetChanged);

            if (this.Target != null)
            {
                this.Target.LifeCycleChanged -= this.OnTargetLifeCycleChanged;
            }

            base.Dispose();
        }

        private void UpdateTarget()
        {
            // Detaches from the previous target first so that a replaced element no longer drives
            // `IsTargetAvailable`.
            if (this.Target != null)
            {
                this.Target.LifeCycleChanged -= this.OnTargetLifeCycleChanged;
            }

            // `Target` becomes null when the conversion yields nothing.
            this.Target = this.ChangeAnimation.ConvertTargetToWidgetOrTemplate()?.Element;

            this.UpdateIsTargetAvailable();

            if (this.Target != null)
            {
                this.Target.LifeCycleChanged += this.OnTargetLifeCycleChanged;
            }
        }

        private void UpdateIsTargetAvailable()
        {
            // Recomputed both when the target is replaced and when the current target's lifecycle
            // changes.
            this.IsTargetAvailable = this.Target.IsValid();
        }

        private void OnTargetLifeCycleChanged(object sender, LifeCycleEventArgs e)
        {
            this.UpdateIsTargetAvailable();
        }

        private void OnChangeAnimationChanged(object sender, PropertyChangedEventArgs e)
        {
            this.UpdateTarget();
        }

        private void OnTargetChanged(object sender, PropertyChangedEventArgs e)
        {
            this.UpdateTarget();
        }

        private void OnChangeTarget(object anchor)
        {
            // This instance and the command's anchor are passed along to the overlay controller
            // together with the source.
            this._changeAnimationOverlayController.ChangeAnimationTarget(this.ChangeAnimation, this._projectContext, this._source, this, anchor);
        }

        protected override int GetNumberOfSiblings()
        {
            // The count of siblings and the animations collected below come from the same
            // `ChangeAnimations` list that `UpdateOrder` indexes.
            return this.GetParentAsVtaConfig().ChangeAnimations.Count;
        }

        protected override IEnumerable<INamedElement> CollectVtaAnimations()
        {
            return this.GetParentAsVtaConfig().ChangeAnimations.Select(x => x.Animation);
        }
    }
}
