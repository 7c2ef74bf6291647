/*
 * Wraps one curve widget as a timeline row: it reads the curve's integer "duration" and "delay"
 * properties into bindable values, writes them back while the user drags, and saves the curve once
 * a drag ends if either value moved. Changes on the curve arrive through OnCurvePropertyChanged.
 * Duration, delay and name refresh through the dispatcher, while target changes are compared at
 * once. Lifecycle events of the animated element, or template changes of a template-instance
 * target, go out as a Replace notification on CurveTargetUpdated. The resize commands expect the
 * order Start, Resize (any number of times), End, because Start records the values that End
 * compares against.
 */
using System.Windows.Input;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Ui.Behaviors;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using Prism.Commands;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Jaldanex.Guide.Studio.Control;
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Studio.Workbench.Selection;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    internal class AnimationCurveViewModel : AnimationTreeGridRowViewModel, IDisposable
    {
        private readonly IProjectContext _projectContext;
        private readonly Func<IWidget, IViewModel, ICurvePreviewViewModel> _previewFactory;
        private readonly IDispatcher _dispatcher;
        private readonly IRenameController _renameController;
        private readonly IMenuFactory _menuFactory;
        /// <summary>
        /// Unsubscribe action for whichever target subscription the constructor made; it stays null
        /// when no subscription was made, and Dispose calls it.
        /// </summary>
        private Action _deregisterTargetLifeCycleChanged;
        /// <summary>
        /// Created on first read of CurvePreview; this row owns it and disposes it.
        /// </summary>
        private ICurvePreviewViewModel _curvePreview;
        /// <summary>
        /// Frozen snapshot of the preview, kept only during a drag; it is disposed when the drag
        /// ends or in Dispose.
        /// </summary>
        private ICurvePreviewViewModel _oldCurvePreview;
        /// <summary>
        /// Last known validity of the target, so that a change in validity alone is enough to raise
        /// CurveTargetUpdated.
        /// </summary>
        private bool _isTargetValid;
        private double _delay;
        private double _duration;
        /// <summary>
        /// OldDuration and OldDelay hold the values from the start of a drag; SaveCurve compares
        /// against them.
        /// </summary>
        private double _oldDuration;
        private double _oldDelay;
        private bool _isKnownDelay;
        private bool _isKnownDuration;
        private bool _isDragging;

        private RenameMode _renameMode;

        private ICommand _renameCommand;

        public ICommand RenameCommand
        {
            get => _renameCommand;
            set => SetProperty(ref _renameCommand, value);
        }

        public event EventHandler<NotifyCollectionChangedEventArgs> CurveTargetUpdated;

        public double Delay
        {
            get => _delay;
            set => SetProperty(ref _delay, value);
        }

        public double Duration
        {
            get => _duration;
            set => SetProperty(ref _duration, value);
        }

        public double OldDelay
        {
            get => _oldDelay;
            set => SetProperty(ref _oldDelay, value);
        }

        public double OldDuration
        {
            get => _oldDuration;
            set => SetProperty(ref _oldDuration, value);
        }

        public bool IsDragging
        {
            get => _isDragging;
            set => SetProperty(ref _isDragging, value);
        }

        public ICommand ResizeCommand { get; set; }
        public ICommand EndResizeCommand { get; set; }
        public ICommand StartResizeCommand { get; set; }

        /// <summary>
        /// Serves as ResizeCommand's can-execute, so a drag writes nothing unless both integers
        /// were found on the curve.
        /// </summary>
        public bool IsKnownDurationAndDelay => IsKnownDuration && IsKnownDelay;

        /// <summary>
        /// Each flag raises change notification for the combined property too, because bindings
        /// only see IsKnownDurationAndDelay.
        /// </summary>
        private bool IsKnownDuration
        {
            get => _isKnownDuration;
            set
            {
                if (SetProperty(ref _isKnownDuration, value))
                {
                    OnPropertyChanged(nameof(IsKnownDurationAndDelay));
                }
            }
        }

        private bool IsKnownDelay
        {
            get => _isKnownDelay;
            set
            {
                if (SetProperty(ref _isKnownDelay, value))
                {
                    OnPropertyChanged(nameof(IsKnownDurationAndDelay));
                }
            }
        }

        public IWidget Curve { get; }
        public ModelValue AnimationTarget { get; }

        public IEnumerable ContextMenuItems { get; }


        public FocusTrigger FocusTrigger { get; }

        /// <summary>
        /// Passes this row as the preview's parent view model.
        /// </summary>
        public ICurvePreviewViewModel CurvePreview
            => _curvePreview ?? (_curvePreview = _previewFactory(Curve, this));

        public ICurvePreviewViewModel OldCurvePreview
        {
            get => _oldCurvePreview;
            set => SetProperty(ref _oldCurvePreview, value);
        }

        /// <summary>
        /// Null when the parent row is not an AnimatedPropertyViewModelBase, and always null after
        /// Dispose.
        /// </summary>
        public AnimatedPropertyViewModelBase Property => Parent as AnimatedPropertyViewModelBase;

        public RenameMode RenameMode
        {
            get { return _renameMode; }
            set { SetProperty(ref _renameMode, value); }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }


        public AnimationCurveViewModel(
            IWidget curve,
            ModelValue animationTarget,
            Func<IWidget, IViewModel, ICurvePreviewViewModel> previewFactory,
            IProjectContext projectContext,
            IDispatcher dispatcher,
            IRenameController renameController,
            IMenuFactory menuFactory
            )
        {
            // Only curve and previewFactory are checked; the other dependencies are stored as
            // given.
            Precondition.IsNotNull(curve, nameof(curve));
            Precondition.IsNotNull(previewFactory, nameof(previewFactory));

            _projectContext = projectContext;
            _previewFactory = previewFactory;
            _dispatcher = dispatcher;
            _renameController = renameController;
            _menuFactory = menuFactory;
            Name = curve.Name;

            FocusTrigger = new FocusTrigger();

            Curve = curve;

            AnimationTarget = animationTarget;
            // Records the starting validity as the baseline for later comparisons in
            // ReplaceLinkIfTargetChanged.
            _isTargetValid = AnimationTarget.IsAnimationTargetValid();
            if (AnimationTarget is PropertyLinkModelValue propertyLinkModelValue)
            {
                SubscribePropertyLinkTarget(propertyLinkModelValue);
            }

            if (AnimationTarget is DatapoolLinkModelValue datapoolLinkModelValue)
            {
                SubscribeDatapoolLinkTarget(datapoolLinkModelValue);
            }

            // Subscribes before the first read, so a change to duration or delay from here on is
            // picked up as well.
            curve.PropertyChanged += OnCurvePropertyChanged;

            // The first reads set the IsKnown flags, and ResizeCommand's can-execute depends on
            // them.
            UpdateDuration();

            UpdateDelay();

            StartResizeCommand = new DelegateCommand(StartResizeCurve);
            ResizeCommand = new DelegateCommand(ResizeCurve, () => IsKnownDurationAndDelay);
            EndResizeCommand = new DelegateCommand(EndResizeCurve);

            RenameCommand = new DelegateCommand<RenameInfo>(RenameCurve);
            // Builds the menu once, with this row as the context its items work on.
            ContextMenuItems = GetContextMenuItems(this);
        }

        /// <summary>
        /// Subscribes only when the datapool link has an item; with no item, Dispose has nothing to
        /// deregister.
        /// </summary>
        private void SubscribeDatapoolLinkTarget(DatapoolLinkModelValue datapoolLinkModelValue1)
        {
            if (datapoolLinkModelValue1.Item is {} item )
            {
                item.LifeCycleChanged += OnTargetLifeCycleChanged;
                _deregisterTargetLifeCycleChanged = () => item.LifeCycleChanged -= OnTargetLifeCycleChanged;
            }
        }

        /// <summary>
        /// Prefers the element returned by GetVtaTemplateOrWidget. Otherwise, for a template
        /// instance that passes IsVtaTemplateInstance, it watches the instance's Template property.
        /// At most one subscription is kept.
        /// </summary>
        private void SubscribePropertyLinkTarget(PropertyLinkModelValue propertyLinkModelValue1)
        {
            if (propertyLinkModelValue1.Target is IWidget target)
            {
                if(target.GetVtaTemplateOrWidget() is {} element)
                {
                    element.LifeCycleChanged +=  OnTargetLifeCycleChanged;
                    _deregisterTargetLifeCycleChanged = () => element.LifeCycleChanged -= OnTargetLifeCycleChanged;
                }                        
                else if(target is IWidgetTemplateInstance {} instance && instance.IsVtaTemplateInstance())
                {   
                    instance.PropertyChanged += OnVtaTemplateInstanceChanged;
                    _deregisterTargetLifeCycleChanged = () => instance.PropertyChanged -= OnVtaTemplateInstanceChanged;
                }
            }
        }      

        /// <summary>
        /// Returns without renaming when the curve's parent is not a widget. The reset callback
        /// shows the model's name again, and the activate callback puts the row back into the given
        /// rename mode.
        /// </summary>
        private async void RenameCurve(RenameInfo info)
        {   
            if (Curve.Parent is not IWidget parent)
            {
                return;
            }
            var siblings = parent.GetChildren();
            var mode = info.Mode;
            await _renameController.RenameAsync(
                        projectContext: _projectContext,
                        siblings: siblings,
                        element: Curve,
                        oldNamedElement: Curve,
                        newName: info.Name,
                        mode: info.Mode,
                        reset: () => RestoreName(),
                        activate: () => ActivateRename(mode));
        }

        /// <summary>
        /// Only a change to Template counts; other property changes on the instance are ignored.
        /// </summary>
        private void OnVtaTemplateInstanceChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(Equals(e.PropertyName, nameof(IWidgetTemplateInstance.Template)))
            {
                RaiseCurveTargetUpdated();
            }
        }

        private void RestoreName()
        {
            Name = Curve.Name;
        }

        private void ActivateRename(RenameMode mode)
        {
            RenameMode = mode;
        }    

        /// <summary>
        /// The flag is set before the value. When the property is missing, IsKnownDuration is false
        /// and Duration holds whatever ValueUnsafe returned, so it should not be trusted.
        /// </summary>
        private void UpdateDuration()
        {
            var value = Curve.GetIntPropertyValue(propertyName: "duration");
            IsKnownDuration = value.IsSome;
            Duration = value.ValueUnsafe();
        }

        private void UpdateDelay()
        {
            var value = Curve.GetIntPropertyValue(propertyName: "delay");
            IsKnownDelay = value.IsSome;
            Delay = value.ValueUnsafe();
        }

        private void UpdateCurveName()
        {
            Name = Curve.Name;
        }

        /// <summary>
        /// Freezes a copy of the preview so the curve's old extent stays visible during the drag,
        /// and records the starting values for SaveCurve.
        /// </summary>
        private void StartResizeCurve()
        {
            IsDragging = true;
            OldCurvePreview = CurvePreview.CreateFrozenCopy();

            OldDuration = Duration;
            OldDelay = Delay;
        }

        /// <summary>
        /// Writes both values to the model on every call, cutting off fractions: a dragged Duration
        /// of 12.7 becomes 12.
        /// </summary>
        private void ResizeCurve()
        {
            var durationHandle = Curve.FindPropertyByName("duration");
            Curve.SetPropertyValue(durationHandle, new IntModelValue((int)Duration));

            var delayHandle = Curve.FindPropertyByName("delay");
            Curve.SetPropertyValue(delayHandle, new IntModelValue((int)Delay));
        }

        /// <summary>
        /// The frozen preview is disposed and cleared before saving, so the view drops the old
        /// extent.
        /// </summary>
        private void EndResizeCurve()
        {
            IsDragging = false;
            OldCurvePreview?.Dispose();
            OldCurvePreview = null;

            SaveCurve();
        }

        private void SaveCurve()
        {
            // Saves only if a value changed during the drag. For example, duration 100 to 100 and
            // delay 20 to 20 saves nothing, while delay 20 to 21 saves. Comparing against
            // double.Epsilon means any difference at all counts.
            if(Math.Abs(OldDuration - Duration) > double.Epsilon || Math.Abs(OldDelay - Delay) > double.Epsilon)
            {
                ModelAction.Execute(_projectContext, session => session.Save(Curve));
            }
        }

        private IEnumerable<IMenuItemViewModel> GetContextMenuItems(AnimationCurveViewModel animationCurveViewModel)
        {
            return _menuFactory.CreateMenu("animationeditor-curve-contextmenu", animationCurveViewModel);
        }

        private void ReplaceLinkIfTargetChanged(string propertyName)
        {
            // A curve that is no longer alive is skipped, so no notification follows after the
            // curve is gone.
            if (Curve == null || !Curve.IsAlive)
            {
                return;
            }
            var handle = Curve.FindPropertyByName(propertyName);
            var isTargetValid = AnimationTarget.IsAnimationTargetValid();
            // Raises when the curve's stored target no longer equals this row's AnimationTarget,
            // or when the target's validity flipped. AnimationTarget is fixed at construction, so
            // once they differ, every later target change raises again.
            if (!Equals(AnimationTarget, Curve.GetPropertyValue(handle)) || isTargetValid != _isTargetValid)
            {
                // Validity is updated only here, so it always matches the last state that was
                // reported.
                _isTargetValid = isTargetValid;
                RaiseCurveTargetUpdated();
            }
        }

        private void OnTargetLifeCycleChanged(object sender, LifeCycleEventArgs e)
        {
            RaiseCurveTargetUpdated();
        }

        private void OnCurvePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            var propertyName = propertyChangedEventArgs.PropertyName;
            switch (propertyName)
            {
                case "target":
                    // Target changes are handled at once, on the thread that raised the event.
                    ReplaceLinkIfTargetChanged(propertyName);
                    break;
                case "duration":
                    // Duration, delay and name are refreshed through the dispatcher, because these
                    // setters raise change notifications for bindings.
                    _dispatcher.InvokeAsync(UpdateDuration);
                    break;
                case "delay":
                    _dispatcher.InvokeAsync(UpdateDelay);
                    break;
                case "name":
                    _dispatcher.InvokeAsync(UpdateCurveName);
                    break;
            }
        }
        /// <summary>
        /// Rows are equal when they show the same curve for the same target, so two instances built
        /// for the same pair compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is AnimationCurveViewModel other
                   && Equals(Curve, other.Curve)
                   && Equals(AnimationTarget, other.AnimationTarget);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The usual mix of multiplying by 397 and XOR-ing; a null part adds 0, and
                // unchecked lets the product wrap around without an error.
                var hashCode = (Curve != null ? Curve.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AnimationTarget != null ? AnimationTarget.GetHashCode() : 0);
                return hashCode;
            }
        }

        internal override ModelSelection GetSelection()
        {
            // Selecting the row selects only the curve widget.
            return ModelSelection.FromParts(new IModelPart[] { Curve });
        }

        private void RaiseCurveTargetUpdated()
        {
            // Passes the curve as both the old and the new item, so listeners receive a Replace of
            // the curve with itself.
            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
                new List<IWidget> { Curve },
                new List<IWidget> { Curve });
            CurveTargetUpdated?.Invoke(this, args);
        }

        public void Dispose()
        {
            // Removes the handlers added in the constructor, then disposes both previews. Clearing
            // Parent detaches the row from its parent property row.
            Curve.PropertyChanged -= OnCurvePropertyChanged;
            _deregisterTargetLifeCycleChanged?.Invoke();
            _curvePreview?.Dispose();
            _oldCurvePreview?.Dispose();
            this.Parent = null;
        }
    }
}
