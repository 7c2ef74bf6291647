// Stand-in for the Studio editor (host program, not in this repository): the Studio's data grid. Beside
// the Guide grid it hands the view model the selection (SelectionChangedCommand, with a list typed as the
// command asks), a command that scrolls an item into view (BringIntoViewCommand, bound OneWayToSource),
// opens a cell's editor when the view model asks (CellEditTrigger), gives a template column's editor the
// focus and edits a column's cell through the view model's IEditableCell that the column's EditorPath names
// on the row item.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Ui.Controls;
using Prism.Commands;
using Xceed.Wpf.Toolkit.Core.Utilities;

namespace Jaldanex.Guide.Studio.Control
{
    public class StudioDataGrid : GuideDataGrid
    {
        public static readonly DependencyProperty SelectionChangedCommandProperty = DependencyProperty.Register(
            nameof(SelectionChangedCommand), typeof(ICommand), typeof(StudioDataGrid));

        public static readonly DependencyProperty BringIntoViewCommandProperty = DependencyProperty.Register(
            nameof(BringIntoViewCommand), typeof(ICommand), typeof(StudioDataGrid));

        public static readonly DependencyProperty CellEditTriggerProperty = DependencyProperty.Register(
            nameof(CellEditTrigger), typeof(CellEditTrigger), typeof(StudioDataGrid), new PropertyMetadata(null, OnCellEditTriggerChanged));

        public static readonly DependencyProperty EditorPathProperty = DependencyProperty.RegisterAttached(
            "EditorPath", typeof(string), typeof(StudioDataGrid));

        public StudioDataGrid()
        {
            BringIntoViewCommand = new DelegateCommand<object>(item =>
            {
                if (item != null)
                {
                    ScrollIntoView(item);
                }
            });
            AutoGenerateColumns = false;
        }

        public ICommand SelectionChangedCommand
        {
            get => (ICommand)GetValue(SelectionChangedCommandProperty);
            set => SetValue(SelectionChangedCommandProperty, value);
        }

        public ICommand BringIntoViewCommand
        {
            get => (ICommand)GetValue(BringIntoViewCommandProperty);
            set => SetValue(BringIntoViewCommandProperty, value);
        }

        public CellEditTrigger CellEditTrigger
        {
            get => (CellEditTrigger)GetValue(CellEditTriggerProperty);
            set => SetValue(CellEditTriggerProperty, value);
        }

        public static string GetEditorPath(DependencyObject column) => (string)column.GetValue(EditorPathProperty);

        public static void SetEditorPath(DependencyObject column, string value) => column.SetValue(EditorPathProperty, value);

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            ICommand command = SelectionChangedCommand;
            object selection = TypedSelection(command);
            if (command != null && command.CanExecute(selection))
            {
                command.Execute(selection);
            }
        }

        protected override void OnBeginningEdit(DataGridBeginningEditEventArgs e)
        {
            base.OnBeginningEdit(e);
            if (!e.Cancel)
            {
                FindEditor(e.Row.Item, e.Column)?.BeginEdit(e.EditingEventArgs as RoutedEventArgs);
            }
        }

        /// <summary>A template column's editor (the rename box) takes the focus once it is shown, as a text column's does.</summary>
        protected override void OnPreparingCellForEdit(DataGridPreparingCellForEditEventArgs e)
        {
            base.OnPreparingCellForEdit(e);
            if (e.Column is DataGridTemplateColumn)
            {
                FrameworkElement cellEditor = e.EditingElement;
                Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
                {
                    var editor = VisualTreeHelperEx.FindDescendantByType(cellEditor, typeof(System.Windows.Controls.Control), false) as System.Windows.Controls.Control;
                    editor?.Focus();
                    (editor as TextBox)?.SelectAll();
                }));
            }
        }

        protected override void OnCellEditEnding(DataGridCellEditEndingEventArgs e)
        {
            base.OnCellEditEnding(e);
            IEditableCell editor = FindEditor(e.Row.Item, e.Column);
            if (editor == null || e.Cancel)
            {
                return;
            }

            if (e.EditAction == DataGridEditAction.Cancel)
            {
                editor.CancelEdit();
            }
            else
            {
                // Pushes the editor's text into the view model before the commit reads it.
                (e.EditingElement as TextBox)?.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
                e.Cancel = !editor.CommitEdit();
            }
        }

        /// <summary>The selected items as the list type the command takes (e.g. IEnumerable of a view model).</summary>
        private object TypedSelection(ICommand command)
        {
            Type parameterType = command?.GetType().GetMethods()
                .FirstOrDefault(m => m.Name == "Execute" && m.GetParameters().Length == 1 && m.DeclaringType != typeof(object))?
                .GetParameters()[0].ParameterType;
            Type itemType = parameterType?.IsGenericType == true ? parameterType.GetGenericArguments()[0] : typeof(object);
            IList list = (IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(itemType));
            foreach (object item in SelectedItems)
            {
                if (itemType.IsInstanceOfType(item))
                {
                    list.Add(item);
                }
            }

            return list;
        }

        private static IEditableCell FindEditor(object item, DataGridColumn column)
        {
            object current = item;
            string path = column == null ? null : GetEditorPath(column);
            foreach (string name in (path ?? string.Empty).Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                current = current?.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance)?.GetValue(current);
            }

            return path == null ? null : current as IEditableCell;
        }

        private static void OnCellEditTriggerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (StudioDataGrid)d;
            if (e.OldValue is CellEditTrigger oldTrigger)
            {
                oldTrigger.CellEditRequested -= grid.OnCellEditRequested;
            }

            if (e.NewValue is CellEditTrigger newTrigger)
            {
                newTrigger.CellEditRequested += grid.OnCellEditRequested;
            }
        }

        private void OnCellEditRequested(object sender, CellEditRequestEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (e.ColumnIndex >= Columns.Count || !Items.Contains(e.Item))
                {
                    return;
                }

                ScrollIntoView(e.Item, Columns[e.ColumnIndex]);
                Focus();
                CurrentCell = new DataGridCellInfo(e.Item, Columns[e.ColumnIndex]);
                BeginEdit();
            }));
        }
    }
}
