/*
 * Row for the broken-links category: it passes null as the animation target, hides the curve edit
 * actions, uses the broken-link icon and takes its display name from a resource.
 */
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Workbench.Selection;

using Prism.Mvvm;

using System.Collections.Generic;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    internal class AnimatedBrokenLinkPropertyViewModel : AnimatedPropertyViewModelBase
    {
        public override bool ShowEditActions => false;

        public override string IconKey => "Icon.BrokenLink-S";

        public AnimatedBrokenLinkPropertyViewModel(IProjectContext projectContext, IWidget animationContainer, IEnumerable<AnimationCurveViewModel> curves) :
            base(projectContext, animationContainer, null, curves)
        {
            DisplayName = Jaldanex.Guide.Studio.AnimationEditor.Resources.AnimationEditor_BrokenLinks_Category;
        }

        internal override ModelSelection GetSelection()
        {
            // This row has no target, so it produces no model selection.
            return null;
        }
    }
}
