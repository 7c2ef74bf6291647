using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Animation.Controller;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Workbench.Contract.Mvvm.Interfaces.ViewModels;
using Jaldanex.Guide.Studio.UiFramework.Views;
using Jaldanex.Guide.Studio.UiFramework;
using Jaldanex.Guide.Studio.Animation.View;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.PropertiesPanel.Service.FocusScope;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Animation.ViewModel {
    public interface IAnimationEditorViewModel : IViewModel, INotifyPropertyChanged, IDisposable {

        /// <summary>
        /// Gets or sets the root widget for the animation editor.
        /// </summary>
        IWidget RootWidget {
            get; set;
        }

        /// <summary>
        /// Gets or sets the currently selected animation container.
        /// </summary>
        AnimationViewModel SelectedAnimationContainer {
            get; set;
        }

        /// <summary>
        /// Gets or sets the collection view for the animation collection with <see cref="IGroupDescription" /> for animation kind.
        /// </summary>
        ICollectionView AnimationCollection {
            get; set;
        }

        /// <summary>
        /// Gets or sets the animation container viewmodel object for the currently selected container animation.
        /// </summary>
        IAnimationContainerViewModel Container {
            get; set;
        }

        /// <summary>
        /// Initializes the <see cref="IAnimationEditorViewModel" />.
        /// </summary>
        /// <param name="projectContext">The project context.</param>
        /// <param name="publishSelectionAction">The action to publish selections to other parts of the studio..</param>
        void Init(IProjectContext projectContext, Action<ModelSelection> publishSelectionAction);

        /// <summary>
        /// Updates the selection.
        /// </summary>
        /// <param name="selection">The selection.</param>
        void UpdateSelection(ModelSelection selection);

        /// <summary>
        /// Update the animations.
        /// </summary>
        /// <param name="animations">The animations.</param>
        void UpdateAnimations(IEnumerable<IWidget> animations);
    }

    internal interface IAnimationEditorViewModelFactory {

        /// <summary>
        /// Creates the animation context view model.
        /// </summary>
        /// <param name="projectContext">The project context.</param>
        /// <param name="animationContainer">The animation container.</param>
        /// <param name="rootWidget">The root widget.</param>
        /// <param name="header">The header.</param>
        /// <param name="includeCurve">The condition for curve selection.</param>
        /// <param name="container">The animation container view model.</param>
        /// <returns></returns>
        AnimationContextViewModelBase CreateAnimationContextViewModel(IProjectContext projectContext, IWidget animationContainer, IWidget rootWidget, string header, Func<IWidget, bool> includeCurve, IAnimationContainerViewModelInternal container);

        IAnimationContainerViewModel CreateAnimationContainerViewModel(IProjectContext projectContext, IWidget animationContainer, Action<ModelSelection> publishSelectionAction, IViewModel parent);

        AnimatedPropertyViewModel CreateAnimatedPropertyViewModel(IProjectContext projectContext, IWidget animationContainer, IEnumerable<AnimationCurveViewModel> curves, ModelValue target, IAnimationContainerViewModelInternal container, IViewModel parent);

        AnimatedDatapoolViewModel CreateAnimatedDatapoolViewModel(IProjectContext projectContext, IWidget animationContainer, IEnumerable<AnimationCurveViewModel> curves, ModelValue animationTarget, IWidgetService widgetService, IAnimationContainerViewModelInternal container);

        AnimatedBrokenLinkPropertyViewModel CreateAnimatedBrokenLinkPropertyViewModel(IProjectContext projectContext, IWidget animationContainer, IEnumerable<AnimationCurveViewModel> curves, IViewModel parent);

        AnimationCurveViewModel CreateAnimationCurveViewModel(IWidget curve, ModelValue target, IProjectContext projectContext);
    }
}
