using System;
using System.Collections;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Editor.Property.Editor;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Ui.Behaviors;

namespace Jaldanex.Guide.Studio.Animation.ViewModel {

    /// <summary>
    /// Defines an <see cref="IViewTransitionAnimation"/> with corresponding editing collection.
    /// </summary>
    public interface IViewTransitionAnimationViewModel : IDisposable {

        /// <summary>
        /// Gets or sets a value indicating whether the current element is selected.
        /// </summary>
        bool IsSelected {
            get; set;
        }

        /// <summary>
        /// The current VTA name.
        /// </summary>
        string ViewTransitionAnimationName {
            get; set;
        }

        /// <summary>
        /// The current VTA.
        /// </summary>
        IViewTransitionAnimation ViewTransitionAnimation {
            get;
        }

        /// <summary>
        /// The condition editor.
        /// </summary>
        IValueEditorViewModel ConditionEditor {
            get; set;
        }

        /// <summary>
        /// Focus when in start in rename mode.
        /// </summary>
        FocusTrigger FocusTrigger {
            get;
        }

        /// <summary>
        /// Context menus for current VTA.
        /// </summary>
        IEnumerable ContextMenu {
            get;
        }

        /// <summary>
        /// Contains the rename mode information.
        /// </summary>
        RenameMode RenameMode {
            get; set;
        }

        /// <summary>
        /// Command to start renaming.
        /// </summary>
        ICommand RenameCommand {
            get; set;
        }

        /// <summary>
        /// Command to add a new condition.
        /// </summary>
        ICommand AddCondition {
            get; set;
        }

        /// <summary>
        /// Command to delete a condition.
        /// </summary>
        ICommand DeleteCondition {
            get; set;
        }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        int Order {
            get; set;
        }

        /// <summary>
        /// Gets the order changed command.
        /// </summary>
        ICommand OrderChangedCommand {
            get;
        }

        /// <summary>
        /// Indiciates that the order has changed.
        /// </summary>
        void UpdateOrder();
    }
}
