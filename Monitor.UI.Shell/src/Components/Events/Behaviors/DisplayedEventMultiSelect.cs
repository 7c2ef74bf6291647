/*
 * Specializes the generic data grid selection behavior for displayed event view models and adds no
 * members of its own.
 */
using Jaldanex.Guide.Monitor.Ui.Components.Events.ViewModels;
using Jaldanex.Guide.Ui.Behaviors;

namespace Jaldanex.Guide.Monitor.Ui.Components.Events.Behaviors
{
    internal class DisplayedEventMultiSelect : DataGridSelectionBehaviorBase<IDisplayedEventViewModel>
    {
    }
}
