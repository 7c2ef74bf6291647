/*
 * Base of the view models of one view transition animation in its list: its name (renamed through the
 * rename controller among its siblings), its condition and the condition's editor, its context menu, and
 * its order in the list, which the list changes when the order is edited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Editor.Property.Editor;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.TaskManager;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;
using Prism.Commands;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Subclasses supply the sibling count, the sibling list and UpdateOrder. The constructor
    /// subscribes to two model events and Dispose removes them, so without Dispose the model's
    /// event lists keep this view model reachable.
    /// </summary>
    internal abstract class AbstractViewTransitionAnimationViewModel : Ui.Mvvm.ViewModel, IViewTransitionAnimationViewModel
    {
        /// <summary>
        /// The model property holding the condition. It is looked up with FindPropertyByName, and
        /// it is also compared, case-sensitively, with PropertyName in
        /// OnViewTransitionAnimationChanged.
        /// </summary>
        public const string CONDITION_PROPERTY = "condition";

        private readonly IProjectContext _projectContext;
        private readonly IRenameController _renameController;
        /// <summary>
        /// Receives the model element and the clamped target index. OnOrderChanged calls it only
        /// when that index differs from OldOrder.
        /// </summary>
        private readonly Action<IViewTransitionAnimation, int> _changeOrderAction;
        private readonly IValueEditorProvider _valueEditorProvider;
        private readonly IDispatcher _dispatcher;
        private bool _isSelected;
        private string _viewTransitionAnimationName;
        private IValueEditorViewModel _conditionEditor;
        private RenameMode _renameMode;
        private int _order;

        protected AbstractViewTransitionAnimationViewModel(IViewTransitionAnimation viewTransitionAnimation, IMenuFactory menuFactory,
            IProjectContext projectContext, IRenameController renameController, Action<IViewTransitionAnimation, int> changeOrderAction,
            IValueEditorProvider valueEditorProvider, IModelElementService modelElementService, IDispatcher dispatcher)
        {
            ViewTransitionAnimation = viewTransitionAnimation;
            _projectContext = projectContext;
            _renameController = renameController;
            _changeOrderAction = changeOrderAction;
            _valueEditorProvider = valueEditorProvider;
            _dispatcher = dispatcher;

            FocusTrigger = new FocusTrigger();
            // Only the starting value. OnAnimationChanged and the rename callback copy the model
            // name in again later.
            ViewTransitionAnimationName = viewTransitionAnimation.Animation.Name;
            RenameCommand = new DelegateCommand<RenameInfo>(Rename);
            // Adding stores a boolean true value as the condition, and deleting stores null.
            // HasCondition decides which of the two commands is enabled.
            AddCondition = new DelegateCommand(() => SetCondition(BoolModelValue.FromBool(true)), () => !HasCondition);
            DeleteCondition = new DelegateCommand(() => SetCondition(null), () => HasCondition);
            OrderChangedCommand = new DelegateCommand(OnOrderChanged);
            // Has to run after AddCondition and DeleteCondition are assigned, because it raises
            // their CanExecuteChanged.
            UpdateConditionEditor();
            // The menu gets this view model as its context. Dispose disposes the menu items.
            ContextMenu = menuFactory.CreateMenu(VtaMenus.VTA_CONTEXT_MENU, this);

            viewTransitionAnimation.Animation.PropertyChanged += OnAnimationChanged;
            viewTransitionAnimation.PropertyChanged += OnViewTransitionAnimationChanged;
        }

        public IViewTransitionAnimation ViewTransitionAnimation { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public string ViewTransitionAnimationName
        {
            get => _viewTransitionAnimationName;
            set => SetProperty(ref _viewTransitionAnimationName, value);
        }

        public IValueEditorViewModel ConditionEditor
        {
            get => _conditionEditor;
            set => SetProperty(ref _conditionEditor, value);
        }

        public FocusTrigger FocusTrigger { get; }

        public IEnumerable ContextMenu { get; }

        public RenameMode RenameMode
        {
            get => _renameMode;
            set => SetProperty(ref _renameMode, value);
        }

        public ICommand RenameCommand { get; set; }

        public ICommand AddCondition { get; set; }

        public ICommand DeleteCondition { get; set; }

        /// <summary>
        /// Holds the index the user types while editing. OrderChangedCommand checks it and applies
        /// it.
        /// </summary>
        public int Order
        {
            get => _order;
            set => SetProperty(ref _order, value);
        }

        /// <summary>The order the animation has in the model; <see cref="Order"/> differs while it is edited.</summary>
        protected int OldOrder { get; set; }

        public ICommand OrderChangedCommand { get; }

        /// <summary>
        /// A condition counts as present when the property value is not null. This is why
        /// SetCondition(null) removes it.
        /// </summary>
        private bool HasCondition => ViewTransitionAnimation.GetPropertyValue(ViewTransitionAnimation.FindPropertyByName(CONDITION_PROPERTY)) != null;

        public abstract void UpdateOrder();

        /// <summary>
        /// Sets the upper bound of the clamp in OnOrderChanged: with n siblings the largest index
        /// is n - 1.
        /// </summary>
        protected abstract int GetNumberOfSiblings();

        /// <summary>The animations of the same list, whose names the animation's name must differ from.</summary>
        protected abstract IEnumerable<INamedElement> CollectVtaAnimations();

        protected IViewTransitionAnimationConfiguration GetParentAsVtaConfig()
        {
            // A direct cast, so a parent of another type throws InvalidCastException instead of
            // returning null.
            return (IViewTransitionAnimationConfiguration)ViewTransitionAnimation.Parent;
        }

        public virtual void Dispose()
        {
            // Removes exactly the two handlers the constructor added.
            ViewTransitionAnimation.Animation.PropertyChanged -= OnAnimationChanged;
            ViewTransitionAnimation.PropertyChanged -= OnViewTransitionAnimationChanged;
            ContextMenu.DisposeEnumerable();
            Parent = null;
        }

        private void OnOrderChanged()
        {
            // Keeps the index in range. With 4 siblings, 7 becomes Min(7, 3) = 3 and -2 becomes
            // Max(0, -2) = 0. With 0 siblings the result is Max(0, -1) = 0.
            int order = Math.Max(0, Math.Min(Order, GetNumberOfSiblings() - 1));
            // An entry that clamps back to the current position changes nothing in the model. For
            // example, with OldOrder 3, an entry of 9 and 4 siblings, the clamp gives 3 and Order
            // is reset to 3. On the other path Order keeps the value as typed.
            if (order == OldOrder)
            {
                Order = OldOrder;
                return;
            }

            _changeOrderAction(ViewTransitionAnimation, order);
        }

        private async void Rename(RenameInfo info)
        {
            // The mode is read before the await so that the callback sets RenameMode back to the
            // mode this rename was started with.
            RenameMode mode = info.Mode;
            // Passes the siblings so the new name can be checked against them. The first callback
            // reloads the shown name from the model, and the second restores RenameMode. When each
            // callback runs is decided by the rename controller.
            await _renameController.RenameAsync(_projectContext, CollectVtaAnimations(), ViewTransitionAnimation.Animation,
                ViewTransitionAnimation.Animation, info.Name, mode,
                () => ViewTransitionAnimationName = ViewTransitionAnimation.Animation.Name,
                () => RenameMode = mode);
        }

        private void SetCondition(ModelValue condition)
        {
            // Writes the value in a model action session and saves the element. The action is not
            // awaited, so the editor is rebuilt later through OnViewTransitionAnimationChanged,
            // not here.
            ModelAction.Execute(_projectContext, session =>
            {
                ViewTransitionAnimation.SetPropertyValue(ViewTransitionAnimation.FindPropertyByName(CONDITION_PROPERTY), condition);
                session.Save(ViewTransitionAnimation);
            }).FireAndForget();
        }

        private void UpdateConditionEditor()
        {
            // A new editor is created on each call while a condition exists. Without a condition
            // the editor becomes null.
            ConditionEditor = HasCondition
                ? _valueEditorProvider.CreateEditor(_projectContext, ViewTransitionAnimation, ViewTransitionAnimation.FindPropertyByName(CONDITION_PROPERTY))
                : null;
            // The enabled state of both condition commands depends on HasCondition, so they are
            // queried again after every change.
            DelegateCommandExtensions.RaiseCanExecuteChanged(AddCondition, DeleteCondition);
        }

        private void OnAnimationChanged(object sender, PropertyChangedEventArgs e)
        {
            // Compares the name without regard to case. The bound name is updated through the
            // dispatcher instead of on the thread that raised the event.
            if (string.Equals(e.PropertyName, nameof(INamedModelElement.Name), StringComparison.OrdinalIgnoreCase))
            {
                _dispatcher.InvokeAsync(() => ViewTransitionAnimationName = ViewTransitionAnimation.Animation.Name);
            }
        }

        private void OnViewTransitionAnimationChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == CONDITION_PROPERTY)
            {
                // Rebuilds the editor through the dispatcher whenever the condition property of
                // the model changes.
                _dispatcher.InvokeAsync(UpdateConditionEditor);
            }
        }
    }
}
