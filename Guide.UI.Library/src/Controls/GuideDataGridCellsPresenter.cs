/*
 * Supplies cell containers for a data grid row so every cell is a GuideDataGridCell.
 */
namespace Jaldanex.Guide.Ui.Controls
{
    using System.Windows;
    using System.Windows.Controls.Primitives;

    public class GuideDataGridCellsPresenter : DataGridCellsPresenter
    {
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // An item that is already a GuideDataGridCell is used as its own container rather than
            // wrapped.
            return item is GuideDataGridCell;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new GuideDataGridCell();
        }
    }
}
