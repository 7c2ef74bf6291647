using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Ui.ViewModels;

using Prism.Mvvm;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    internal abstract class AnimatedPropertyViewModelBase : AnimationTreeGridRowViewModel, IDisposable
    {
        protected readonly IProjectContext ProjectContext;

        private string _displayName;

        /// <summary>
        /// If true, the edit actions curve (curve duration, keyframe due time) should be visible
        /// </summary>
        public abstract bool ShowEditActions { get; }

        public abstract string IconKey { get; }

        /// <summary>
        /// List of animation curves applied on target property
        /// </summary>
        public ObservableCollection<AnimationCurveViewModel> Curves { get; }

        /// <summary>
        /// Container the animation model belongs to (usually the view)
        /// </summary>
        public IWidget AnimationContainer { get; }

        /// <summary>
        /// Target value of the animation model. Contains an reference to the animated property.
        /// </summary>
        public ModelValue AnimationTarget { get; }

        /// <summary>
        /// Formatted name of the animated property, formatted for displaying purposes only
        /// </summary>
        public string DisplayName
        {
            get { return _displayName; }
            protected set { SetProperty(ref _displayName, value, nameof(DisplayName)); }
        }

        /// <summary>
        /// Command to edit properties of currently selected animation curve
        /// </summary>
        public ICommand EditAnimationCurveCommand { get; protected set; }

        /// <summary>
        /// Menu items of the animation curves compatible with the animated property
        /// </summary>
        public IEnumerable<IMenuItemViewModel> CompatibleCurves { get; protected set; }

        /// <summary>
        /// Initializes an new instance of this class.
        /// </summary>
        /// <param name="projectContext">GUIDE project context</param>
        /// <param name="animationContainer">Container of the animation model</param>
        /// <param name="animationTarget">The target value of the animation model</param>
        /// <param name="curves">List of compatible animation curve view models</param>
        protected AnimatedPropertyViewModelBase(IProjectContext projectContext, IWidget animationContainer,
            ModelValue animationTarget, IEnumerable<AnimationCurveViewModel> curves)
        {
            ProjectContext = projectContext;
            AnimationContainer = animationContainer;
            AnimationTarget = animationTarget;
            Curves = new ObservableCollection<AnimationCurveViewModel>(curves);

            SetParent();

            IsExpanded = true;
        }

        private void SetParent()
        {
            foreach (var child in Curves)
            {
                child.Parent = this;
            }
        }

        /// <inheritdoc/>
        public virtual void Dispose()
        {
            Parent = null;
        }
    }
}
