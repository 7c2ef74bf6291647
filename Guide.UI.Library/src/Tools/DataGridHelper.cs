/*
 * Finds DataGrid row and cell containers for items and columns, including ones that virtualization
 * has not realized. Each lookup first asks the item container generator. If that yields nothing,
 * it scrolls the grid to bring the target into view and asks once more. The column-based cell
 * lookup resolves the column index, then finds the row's cells presenter, applying the row
 * template if the presenter is missing. Any lookup can still return null.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Xceed.Wpf.Toolkit.Core.Utilities;

namespace Jaldanex.Guide.Ui.Tools
{
    public static class DataGridHelper
    {
        public static DataGridRow GetDataGridRow(DataGridCell cell)
        {
            // This walks up the cell's visual parents until it reaches a DataGridRow.
            return VisualTreeHelperEx.FindAncestorByType<DataGridRow>(cell);
        }

        public static DataGridRow GetDataGridRow(DataGrid dataGrid, object item)
        {
            // item might be null if a header row is clicked
            if (item == null)
                return null;

            // try to get the cell by its DataContext
            var rowContainer = (DataGridRow) dataGrid.ItemContainerGenerator.ContainerFromItem(item);

            // rows was probably refreshed (IItemContainerGenerator no longer valid) -> scroll to item and get the new row container
            if (rowContainer == null)
            {
                // Scrolling changes the grid's visible position as a side effect, even when the
                // second lookup still returns null.
                dataGrid.ScrollIntoView(item);
                rowContainer = (DataGridRow) dataGrid.ItemContainerGenerator.ContainerFromItem(item);
            }

            // rowContainer might be null if the item is filtered by the DataGrid
            return rowContainer;
            
        }
        
        public static DataGridCell GetDataGridCell(DataGrid dataGrid, DataGridRow dataGridRow, DataGridColumn dataGridColumn)
        {
            var index = dataGrid.Columns.IndexOf(dataGridColumn);
            // A column that does not belong to this grid yields null instead of a cell.
            if (index < 0)
            {
                return null;
            }

            return GetDataGridCell(dataGrid, dataGridRow, index);
        }

        public static DataGridCell GetDataGridCell(DataGrid dataGrid, DataGridRow rowContainer, int columnIndex)
        {
            // A null row, as GetDataGridRow can return, passes through as null, so the two helpers
            // can be chained.
            if (rowContainer == null)
                return null;

            // try to get row presenter
            var presenter = FindDataGridCellsPresenter(rowContainer);

            // rows was probably refreshed (IItemContainerGenerator no longer valid) -> refresh row container and cells presenter
            if (presenter == null)
            {
                // refresh row container
                rowContainer.ApplyTemplate();

                // refresh cells presenter
                presenter = FindDataGridCellsPresenter(rowContainer);
            }
            
            // The presenter can still be missing after ApplyTemplate, for example while the row is
            // not part of the visual tree.
            if (presenter == null)
            {
                return null;
            }

            // try to get the cell by index
            var cell = presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex) as DataGridCell;
            if (cell == null)
            {
                // columnIndex must lie inside Columns, or the indexer throws; the column-based
                // overload always passes a valid index.
                dataGrid.ScrollIntoView(rowContainer.Item, dataGrid.Columns[columnIndex]);
                cell = presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex) as DataGridCell;
            }

            // cell might be null if item is filtered by the DataGrid
            return cell;
        }

        private static DataGridCellsPresenter FindDataGridCellsPresenter(DataGridRow rowContainer)
        {
            // This searches the row's visual descendants for the presenter that hosts its cells.
            return (DataGridCellsPresenter)VisualTreeHelperEx.FindDescendantByType(rowContainer, typeof(DataGridCellsPresenter), false);
        }
    }
}
