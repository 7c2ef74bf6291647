/*
 * Queries and actions on the docking layout for one component view model: the components sharing
 * its group, its floating and auto-hidden state, selecting it in its group, and toggling
 * auto-hide.
 */
using System.Collections.Generic;

namespace Jaldanex.Guide.Ui.Docking
{
    public interface IDockingLayout
    {
        IEnumerable<IComponentViewModel> GetComponentsInGroup(IComponentViewModel part);

        void SelectComponentInGroup(IComponentViewModel part);

        bool IsComponentFloating(IComponentViewModel part);

        bool IsComponentAutoHidden(IComponentViewModel part);

        /// <summary>
        /// Toggles, so calling it twice returns the component to its earlier auto-hidden state.
        /// </summary>
        void ToggleAutoHiddenComponent(IComponentViewModel part);
    }
}
