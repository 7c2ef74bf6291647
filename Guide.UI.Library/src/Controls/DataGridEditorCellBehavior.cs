/*
 * Base for behaviors attached to a data grid cell through the CellBehavior attached property, with
 * edit hooks that derived behaviors override. Attaching a behavior stores the cell in
 * AssociatedCell, and replacing or clearing the value clears the old behavior's cell. ActualTarget
 * uses TargetElement when it is set and otherwise the attached cell. By default the hooks never
 * start an edit and do nothing on begin, commit or cancel.
 */
using System.Windows;

namespace Jaldanex.Guide.Ui.Controls
{
	public abstract class DataGridEditorCellBehavior : FrameworkElement
	{
		public static readonly DependencyProperty CellBehaviorProperty =
		DependencyProperty.RegisterAttached(
				name: "CellBehavior",
				propertyType: typeof(DataGridEditorCellBehavior),
				ownerType: typeof(DataGridEditorCellBehavior),
				defaultMetadata: new PropertyMetadata(defaultValue: null, propertyChangedCallback: OnCellBehaviorChanged));

		public static readonly DependencyProperty TargetElementProperty =
		DependencyProperty.Register(
				name: "TargetElement",
				propertyType: typeof(UIElement),
				ownerType: typeof(DataGridEditorCellBehavior),
				typeMetadata: new PropertyMetadata(propertyChangedCallback: null));

		public static void SetCellBehavior(DependencyObject element, DataGridEditorCellBehavior value)
		{
			element.SetValue(CellBehaviorProperty, value);
		}

		public static DataGridEditorCellBehavior GetCellBehavior(DependencyObject element)
		{
			return (DataGridEditorCellBehavior)element.GetValue(CellBehaviorProperty);
		}

		private static void OnCellBehaviorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue is DataGridEditorCellBehavior oldValue)
			{
				// Cleared so a detached behavior no longer points at its former cell.
				oldValue.AssociatedCell = null;
			}

			if (e.NewValue is DataGridEditorCellBehavior newValue)
			{
				// If the owner is not a UIElement, AssociatedCell stays null; one behavior
				// instance attached to two cells keeps only the latest cell.
				newValue.AssociatedCell = d as UIElement;
			}
		}

		public UIElement TargetElement
		{
			get => (UIElement)GetValue(TargetElementProperty);
			set => SetValue(TargetElementProperty, value);
		}

		protected UIElement AssociatedCell { get; private set; }

		protected UIElement ActualTarget => TargetElement ?? AssociatedCell;

		public virtual bool ShouldBeginEdit(RoutedEventArgs routedEventArgs)
		{
			return false;
		}

		public virtual void BeginEdit(FrameworkElement editingElement, RoutedEventArgs args)
		{
		}

		public virtual void CommitEdit()
		{
		}

		public virtual void CancelEdit()
		{
		}
	}
}
