/*
 * Applies the shared data-grid selection behaviour, unchanged, to grids of displayed datapool item
 * view models.
 */
using Jaldanex.Guide.Monitor.Ui.Components.Datapool.ViewModels;
using Jaldanex.Guide.Ui.Behaviors;

namespace Jaldanex.Guide.Monitor.Ui.Components.Datapool.Behaviors
{
    internal class DisplayedDatapoolItemMultiSelect : DataGridSelectionBehaviorBase<IDisplayedDatapoolItemViewModel>
    {

    }
}
