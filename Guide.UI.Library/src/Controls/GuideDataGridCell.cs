using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Jaldanex.Guide.Ui.Controls
{
    public class GuideDataGridCell : DataGridCell
    {
        private static readonly PropertyInfo DataGridOwnerProperty = typeof(DataGridCell).GetProperty("DataGridOwner", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly MethodInfo HandleSelectionForCellInput = typeof(DataGrid).GetMethod("HandleSelectionForCellInput", BindingFlags.NonPublic | BindingFlags.Instance);

        private bool _focusedOnMouseButtonDown;

        static GuideDataGridCell()
        {
            EventManager.RegisterClassHandler(typeof(GuideDataGridCell), MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnAnyMouseLeftButtonDownThunk), true);
            EventManager.RegisterClassHandler(typeof(GuideDataGridCell), MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnAnyMouseLeftButtonUpThunk), true);
        }

        private DataGrid DataGridOwner
        {
            get { return (DataGrid)DataGridOwnerProperty?.GetValue(this); }
        }

        private static void OnAnyMouseLeftButtonDownThunk(object sender, MouseButtonEventArgs e)
        {
            ((GuideDataGridCell)sender).OnAnyMouseLeftButtonDown(e);
        }

        private void OnAnyMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // workaround for a focus issue where focus goes missing during a cell edit (https://stackoverflow.com/q/7530165)
            // (taken from https://stackoverflow.com/a/13382340)

            // do not handle double clicks (may mess up editing)
            if (e.ClickCount > 1)
            {
                return;
            }

            // save, whether control had focus when button as pressed
            _focusedOnMouseButtonDown = IsKeyboardFocusWithin;

            // set button as handled (cannot click without focus)
            e.Handled = true;

            // focus cell (will always give focus to cell when clicked)
            if (!IsKeyboardFocusWithin)
            {
                Focus();
            }
        }

        private static void OnAnyMouseLeftButtonUpThunk(object sender, MouseButtonEventArgs e)
        {
            ((GuideDataGridCell)sender).OnAnyMouseLeftButtonUp(e);
        }

        private void OnAnyMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // no not handle on ctrl + click
            var hasCtrl = IsKeyboardFocusWithin;
            var isCtrlPressed = (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
            if (hasCtrl && !isCtrlPressed)
            {
                // if the cell was not focused, but could be selected: select cell and begin editing
                var dataGrid = DataGridOwner;
                if(!e.Handled && IsSelected && dataGrid != null)
                {
                    // select cell (taken from https://referencesource.microsoft.com/#PresentationFramework/src/Framework/System/Windows/Controls/DataGrid.cs,2033)
                    HandleSelectionForCellInput.Invoke(dataGrid, new object[] { this, false, true, false });

                    // no edit mode if readonly (taken and modified from https://referencesource.microsoft.com/#PresentationFramework/src/Framework/System/Windows/Controls/DataGrid.cs,f5125f1f13e24614)
                    if (!IsEditing && !IsReadOnly)
                    {
                        // execute edit
                        if (_focusedOnMouseButtonDown)
                        {
                            // focus was given to the control I clicked on, do not activate controls in the cell
                            dataGrid.BeginEdit(e);
                            e.Handled = true;
                        }
                    }
                }
            }
        }
    }
}
