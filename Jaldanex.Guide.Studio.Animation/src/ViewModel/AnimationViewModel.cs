/*
 * Wraps a widget that holds animations so it can be listed under one of six fixed groups, chosen
 * once from the type of the widget's parent. The constructor subscribes to the widget's
 * PropertyChanged and forwards only name changes to the callback it was given. Dispose removes
 * that subscription, so it should be called whenever an instance is dropped; otherwise the widget
 * keeps a reference to it and keeps invoking the callback. Equality and hash code follow the
 * wrapped widget, so two instances built over the same widget are interchangeable in sets and
 * lookups. The nested GroupViewModel orders the groups for sorting.
 */
using System;
using System.ComponentModel;
using Jaldanex.Guide.Studio.AnimationEditor;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Ui.Behaviors;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    public class AnimationViewModel : Ui.Mvvm.ViewModel, IDisposable
    {
        /// <summary>
        /// Closed set of group descriptors: the private constructor means the six static instances
        /// below are the only ones. Equality, hashing and comparison all use Order alone, so Header
        /// and IconKey play no part in them.
        /// </summary>
        public sealed class GroupViewModel : IComparable, IComparable<GroupViewModel>
        {
            #region Data members

            /// <summary>
            /// Order values 0 to 5 fix the sort order: widget animations first, then entry, exit,
            /// change, popup-on and popup-off.
            /// </summary>
            public static readonly GroupViewModel WidgetAnimation = new GroupViewModel(Resources.WidgetAnimation_Header, "Icon.Animation-S", 0);
            public static readonly GroupViewModel EntryAnimation = new GroupViewModel(Resources.EntryAnimation_Header, "Icon.EntryAnimation-S", 1);
            public static readonly GroupViewModel ExitAnimation = new GroupViewModel(Resources.ExitAnimation_Header, "Icon.ExitAnimation-S", 2);
            public static readonly GroupViewModel ChangeAnimation = new GroupViewModel(Resources.ChangeAnimation_Header, "Icon.ChangeAnimation-S", 3);
            public static readonly GroupViewModel PopupOnAnimation = new GroupViewModel(Resources.PopupOnAnimation_Header, "Icon.PopUpOnAnimation-S", 4);
            public static readonly GroupViewModel PopupOffAnimation = new GroupViewModel(Resources.PopupOffAnimation_Header, "Icon.PopUpOffAnimation-S", 5);

            #endregion

            #region Constructor(s)

            private GroupViewModel(string header, string iconKey, int order)
            {
                Header = header;
                IconKey = iconKey;
                Order = order;
            }

            #endregion

            #region Properties

            public string Header { get; }

            public string IconKey { get; }

            public int Order { get; }

            #endregion

            #region Methods

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(this, obj))
                {
                    return true;
                }

                // Two groups with the same Order count as equal even if they are different
                // instances.
                if (obj is GroupViewModel other)
                {
                    return Order == other.Order;
                }

                return false;
            }

            public override int GetHashCode()
            {
                return Order;
            }

            public int CompareTo(object obj)
            {
                // Any argument that is not a GroupViewModel becomes null through the cast, and so
                // this group compares greater than it.
                return this.CompareTo(obj as GroupViewModel);
            }

            public int CompareTo(GroupViewModel other)
            {
                // A null group sorts before every real group.
                if (other == null)
                {
                    return 1;
                }

                // Subtraction cannot overflow because Order only ranges from 0 to 5. For example,
                // EntryAnimation (1) against ChangeAnimation (3) gives -2, so entry sorts first.
                return Order - other.Order;
            }

            #endregion
        }

        #region Data members

        /// <summary>
        /// Callback supplied by the owner and invoked only when the wrapped widget's name changes.
        /// </summary>
        private readonly Action _onAnimationContainerWidgetChangedAction;

        #endregion
        #region Properties

        public IWidget AnimationContainerWidget { get; }

        public GroupViewModel Group { get; }

        public FocusTrigger FocusTrigger { get; }

        #endregion

        public AnimationViewModel(IWidget animationContainerWidget, Action onAnimationContainerWidgetChangedAction)
        {
            Precondition.IsNotNull(animationContainerWidget, nameof(animationContainerWidget));
            Precondition.IsNotNull(onAnimationContainerWidgetChangedAction, nameof(onAnimationContainerWidgetChangedAction));

            AnimationContainerWidget = animationContainerWidget;
            // The group is computed once here, so reparenting the widget later does not change it.
            Group = GetGroup(animationContainerWidget);
            FocusTrigger = new FocusTrigger();

            _onAnimationContainerWidgetChangedAction = onAnimationContainerWidgetChangedAction;

            AnimationContainerWidget.PropertyChanged += AnimationContainerWidgetOnPropertyChanged;
        }

        /// <summary>
        /// The first matching case wins, so a parent that implements several of these interfaces is
        /// grouped by the earliest case, in the order entry, exit, change, popup-off, popup-on. A
        /// null parent or any other type matches no case and falls through to WidgetAnimation.
        /// </summary>
        private GroupViewModel GetGroup(IWidget animationContainer)
        {
            switch (animationContainer.Parent)
            {
                case IEntryAnimation _:
                    return GroupViewModel.EntryAnimation;
                case IExitAnimation _:
                    return GroupViewModel.ExitAnimation;
                case IChangeAnimation _:
                    return GroupViewModel.ChangeAnimation;
                case IPopupOffAnimation _:
                    return GroupViewModel.PopupOffAnimation;
                case IPopupOnAnimation _:
                    return GroupViewModel.PopupOnAnimation;
            }
            return GroupViewModel.WidgetAnimation;
        }

        private void AnimationContainerWidgetOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only the exact property name "name" triggers the callback; every other property
            // change is ignored.
            if (propertyChangedEventArgs.PropertyName == "name")
            {
                _onAnimationContainerWidgetChangedAction.Invoke();
            }
        }

        public void Dispose()
        {
            // Undoes the subscription made in the constructor.
            AnimationContainerWidget.PropertyChanged -= AnimationContainerWidgetOnPropertyChanged;
        }

        public override bool Equals(object obj)
        {
            if (obj is AnimationViewModel animationViewModel)
            {
                // The static object.Equals is used so that a null widget on either side does not
                // throw.
                return Equals(animationViewModel.AnimationContainerWidget, AnimationContainerWidget);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Kept consistent with Equals, which also compares only the wrapped widget.
            return AnimationContainerWidget.GetHashCode();
        }
    }
}
