using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Workbench.Selection;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Used for tree grid row view models in the animation curve tree.
    /// </summary>
    public abstract class AnimationTreeGridRowViewModel : TreeGridRowViewModel
    {
        internal abstract ModelSelection GetSelection();
    }
}
