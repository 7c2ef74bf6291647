/*
 * Changes how a WPF data grid reacts to the Enter key, and blocks editing while more than one row
 * is selected. OnKeyDown sends Enter to OnEnterKeyDown and never to the base handler. That method
 * picks a behaviour: a column's own setting wins unless it is Inherited, else the grid's
 * KeyEnterHandling applies. It then commits any open edit and moves the current cell by 0, +1 or
 * -1 rows. The selection and context-menu overrides keep a multi-row selection out of edit mode
 * and suppress the menu while the grid is disabled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Jaldanex.Guide.Ui.Controls.Internal;
using System;

namespace Jaldanex.Guide.Ui.Controls
{
    /// <summary>
    /// A slightly modified version of the DataGrid.
    /// It can handle KeyEnterHandling.
    /// </summary>
    public class GuideDataGrid : DataGridInternal
    {
        /// <summary>
        /// Backs KeyEnterHandling with a default of Default, which moves down one row on Enter and
        /// up one row with Shift+Enter.
        /// </summary>
        public static readonly DependencyProperty KeyEnterHandlingProperty =
            DependencyProperty.Register("KeyEnterHandling", typeof(DataGridKeyEnterHandling), typeof(GuideDataGrid), new FrameworkPropertyMetadata(DataGridKeyEnterHandling.Default));

        public DataGridKeyEnterHandling KeyEnterHandling
        {
            get => (DataGridKeyEnterHandling)GetValue(KeyEnterHandlingProperty);
            set => SetValue(KeyEnterHandlingProperty, value);
        }

        /// <summary>
        /// True while a new item is being added, a row is being edited or the current cell is in
        /// edit mode. It is read before CommitAnyEdit, so the choice still reflects the edit that
        /// Enter ends.
        /// </summary>
        private bool IsEditingAny => IsAddingNewItem || IsEditingRowItem || IsEditingCurrentCell;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            Key key = e.Key;
            // Enter is handled here in full, and base.OnKeyDown is skipped, so the base grid's own
            // Enter handling never runs.
            if (key == Key.Return)
            {
                OnEnterKeyDown(e);
                return;
            }

            base.OnKeyDown(e);
        }

        private void OnEnterKeyDown(KeyEventArgs e)
        {
            DataGridCell currentCellContainer = CurrentCellContainer;
            // With no current cell or no columns, the key is left unhandled and nothing moves.
            if (currentCellContainer == null || Columns.Count <= 0)
            {
                return;
            }

            var isEditingAny = IsEditingAny;
            DataGridKeyEnterHandling keyEnterBehavior = this.GetEffectiveKeyEnterBehavior(currentCellContainer);
            // Set before the commit, so Enter counts as handled even when the commit fails. The
            // one case left unhandled is KeepSelection with no edit open, which lets the event
            // travel on to other handlers.
            e.Handled = isEditingAny || keyEnterBehavior != DataGridKeyEnterHandling.KeepSelection;
            // When CommitAnyEdit returns false, the current cell is not moved.
            if (!CommitAnyEdit())
            {
                return;
            }
            this.UpdateSelectionOnEnterKeyDown(e, currentCellContainer, isEditingAny, keyEnterBehavior);
        }

        /// <summary>
        /// Gives the column-level attached value priority. For example, a column set to
        /// KeepSelection keeps the row even when the grid is set to Default.
        /// </summary>
        private DataGridKeyEnterHandling GetEffectiveKeyEnterBehavior(DataGridCell dataGridCell)
        {
            DataGridColumn column = dataGridCell.Column;
            DataGridKeyEnterHandling keyEnterHandling = GuideDataGridColumn.GetKeyEnterHandling(column);
            if (keyEnterHandling != DataGridKeyEnterHandling.Inherited)
            {
                return keyEnterHandling;
            }

            return this.KeyEnterHandling;
        }

        private void UpdateSelectionOnEnterKeyDown(KeyEventArgs e, DataGridCell currentCellContainer, bool isEditingAny, DataGridKeyEnterHandling keyEnterHandling)
        {
            switch (keyEnterHandling)
            {
                case DataGridKeyEnterHandling.KeepSelection:
                    this.OnEnterKeyDownKeepSelection(e, currentCellContainer);
                    return;
                case DataGridKeyEnterHandling.KeepSelectionOnEdit:
                    this.OnEnterKeyDownKeepSelectionOnEdit(e, currentCellContainer, isEditingAny);
                    return;
                default:
                    this.OnEnterKeyDownDefault(e, currentCellContainer);
                    return;
            }
        }

        /// <summary>
        /// Enter that ends an edit stays on the same row. Enter pressed with no edit open moves
        /// like Default.
        /// </summary>
        private void OnEnterKeyDownKeepSelectionOnEdit(KeyEventArgs e, DataGridCell currentCellContainer, bool isEditingAny)
        {
            if (isEditingAny)
            {
                this.OnEnterKeyDownKeepSelection(e, currentCellContainer);
                return;
            }

            this.OnEnterKeyDownDefault(e, currentCellContainer);
        }

        private void OnEnterKeyDownKeepSelection(KeyEventArgs e, DataGridCell currentCellContainer)
        {
            this.UpdateIndexOnEnterKeyDown(e, currentCellContainer, 0);
        }

        private void OnEnterKeyDownDefault(KeyEventArgs e, DataGridCell currentCellContainer)
        {
            // While Control is held, the row does not move, but the edit has already been
            // committed and the key marked handled.
            if ((e.KeyboardDevice.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)
            {
                var flag = (e.KeyboardDevice.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
                this.UpdateIndexOnEnterKeyDown(e, currentCellContainer, flag ? -1 : 1);
            }
        }

        /// <summary>
        /// Moves the current cell to the row at the current index plus indexModifier, in the same
        /// column. When the row does not change, it only refocuses the cell.
        /// </summary>
        private void UpdateIndexOnEnterKeyDown(KeyEventArgs e, DataGridCell currentCellContainer, int indexModifier)
        {
            DataGridColumn column = currentCellContainer.Column;
            var count = Items.Count;
            var index = CurrentInfo.Index;
            if (index < 0)
            {
                // Falls back to the item's position in Items when CurrentInfo has no index. If
                // that item is not found either, IndexOf gives -1, and with +1 the target becomes
                // row 0.
                index = Items.IndexOf(CurrentItem);
            }
            // Clamps the target to the item range. For example, with count 5 and index 4, +1 gives
            // Min(4, 5) = 4, so the last row stays current. With index 0, -1 gives Max(0, -1) = 0.
            // With count 0, the result is Max(0, -1) = 0, which the next check rejects.
            index = Math.Max(0, Math.Min(count - 1, index + indexModifier));
            if (index < count)
            {
                ItemInfoProxy itemInfoProxy = ItemInfoFromIndex(index);
                this.ScrollIntoView(itemInfoProxy.ItemInfo, column);
                // A new current cell is set only when the target row differs. Otherwise, for
                // example when clamped at an edge or with a modifier of 0, focus simply returns to
                // the current cell container.
                if (!object.Equals(this.CurrentCell.Item, itemInfoProxy.Item))
                {
                    this.SetCurrentValueInternal(DataGrid.CurrentCellProperty, new DataGridCellInfoProxy(itemInfoProxy, column, this).DataGridCellInfo);
                    this.SelectAndEditOnFocusMove(e, currentCellContainer, false, false, true);
                    return;
                }
                currentCellContainer = this.CurrentCellContainer;
                if (currentCellContainer != null)
                {
                    currentCellContainer.Focus();
                }
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // Selecting a second row ends any edit in progress; this goes together with the
            // begin-edit check below.
            if (SelectedItems.Count > 1)
            {
                CommitEdit();
            }
        }

        protected override void OnCanExecuteBeginEdit(CanExecuteRoutedEventArgs e)
        {
            // Blocks the BeginEdit command unless the current selection permits editing
            // CurrentItem, and marks the query handled so the base check does not run.
            if (!CanEditItemWithCurrentSelection(CurrentItem))
            {
                e.CanExecute = false;
                e.Handled = true;
                return;
            }
            base.OnCanExecuteBeginEdit(e);
        }

        /// <summary>
        /// Returns true when nothing is selected, or when exactly one item is selected and it
        /// equals item. It returns false whenever two or more items are selected.
        /// </summary>
        protected bool CanEditItemWithCurrentSelection(object item)
        {
            if (SelectedItems.Count > 1)
            {
                return false;
            }
            return SelectedItems.Count != 1 || object.Equals(SelectedItems[0], item);
        }

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            // A disabled grid suppresses its context menu by handling the opening event.
            if (!IsEnabled)
            {
                e.Handled = true;
                return;
            }
            base.OnContextMenuOpening(e);
        }
    }
}
