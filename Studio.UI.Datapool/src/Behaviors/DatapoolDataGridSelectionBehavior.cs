/*
 * Specializes the shared data-grid selection behavior for datapool rows by closing its generic
 * type over VirtualDpListItem, adding no members.
 */
using Jaldanex.Guide.Studio.Datapool.ViewModels;
using Jaldanex.Guide.Ui.Behaviors;
using Jaldanex.Guide.Ui.Virtualization;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.Datapool.Behaviors
{
    internal class DatapoolDataGridSelectionBehavior : DataGridSelectionBehaviorBase<VirtualDpListItem>
    { }
}
