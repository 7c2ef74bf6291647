using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Elements;
using System.Windows.Input;

namespace Jaldanex.Guide.Studio.Animation.ViewModel {
    /// <summary>
    /// Defines a viewmodel for a change animation.
    /// </summary>
    public interface IChangeAnimationViewModel : IViewTransitionAnimationViewModel {

        /// <summary>
        /// Gets the change animation target.
        /// </summary>
        INamedModelElement Target {
            get;
        }

        /// <summary>
        /// Gets a value that indicates if the target is available.
        /// </summary>
        bool IsTargetAvailable {
            get;
        }

        /// <summary>
        /// Gets the command to change the target.
        /// </summary>
        ICommand ChangeTargetCommand {
            get;
        }
    }
}
