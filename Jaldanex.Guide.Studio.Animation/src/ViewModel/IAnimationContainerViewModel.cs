using Jaldanex.Guide.Studio.Animation.View;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Animation.View.FocusScopes;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Animation.ViewModel {
    /// <summary>
    /// Defines the content for animation container level sections.
    /// </summary>
    public interface IAnimationContainerViewModel : IViewModel, INotifyPropertyChanged, IDisposable {

        /// <summary>
        /// Gets the value for the animation containing root widget.
        /// </summary>
        IWidget WidgetAnimationContainer {
            get;
        }

        /// <summary>
        /// Gets or sets currently selected row within tree grid control.
        /// </summary>
        AnimationTreeGridRowViewModel SelectedRow {
            get; set;
        }

        /// <summary>
        /// Updates the current selection to show the viewmodel for the specified <see cref="IWidget" /> animation curve container.
        /// </summary>
        /// <param name="curve">The curve.</param>
        void UpdateSelectionForWidget(IPropertyContainer curve);

        /// <summary>
        /// Selects the <see cref="IWidget" /> container and <see cref="IWidgetPropertyHandle" /> to show in the animation editor.
        /// </summary>
        /// <param name="targetContainer">The target container.</param>
        /// <param name="targetProperty">The target property.</param>
        void UpdateSelectionForProperty(IPropertyContainer targetContainer, IWidgetPropertyHandle targetProperty);
    }

    internal interface IAnimationContainerViewModelInternal : IAnimationContainerViewModel {

        /// <summary>
        /// Selects the specified <see cref="IWidget" /> curve.
        /// </summary>
        /// <param name="curve">The curve.</param>
        void SelectCurve(IWidget curve);

        /// <summary>
        /// Activates the rename curve.
        /// </summary>
        /// <param name="curve">The curve.</param>
        void ActivateRenameCurve(IWidget curve);

        /// <summary>
        /// Selects the <see cref="IWidget" /> container and <see cref="IWidgetPropertyHandle" /> to show in the animation editor.
        /// </summary>
        /// <param name="targetContainer">The target container.</param>
        /// <param name="targetProperty">The target property.</param>
        void SelectWidgetProperty(IPropertyContainer targetContainer, IWidgetPropertyHandle targetProperty);

        /// <summary>
        /// Initializes the contexts.
        /// </summary>
        /// <param name="contexts">The contexts.</param>
        void InitContexts(IReadOnlyList<AnimationContextViewModelBase> contexts);

    }
}
