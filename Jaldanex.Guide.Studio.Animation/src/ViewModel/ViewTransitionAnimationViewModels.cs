/*
 * The view models of the five kinds of view transition animation, as the lists and the factory name them.
 */
namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    public interface IEntryAnimationViewModel : IViewTransitionAnimationViewModel
    {
    }

    public interface IExitAnimationViewModel : IViewTransitionAnimationViewModel
    {
    }

    public interface IPopupOnAnimationViewModel : IViewTransitionAnimationViewModel
    {
    }

    public interface IPopupOffAnimationViewModel : IViewTransitionAnimationViewModel
    {
    }
}
