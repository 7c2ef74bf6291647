/*
 * Selects the DataGridRow it is attached to when any mouse button is pressed on it and moves
 * keyboard focus to the row, unless IsEditing is true. OnSetUp adds the single PreviewMouseDown
 * handler and OnCleanUp removes it. The row takes focus only when neither it nor any visual
 * descendant is focused or is an open ComboBox, so a press inside a focused child control does not
 * pull focus away from that control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Jaldanex.Guide.Ui.Behaviors
{
	/// <summary>
	/// Selects the DataGridRow and focuses it on MouseDown to be able to execute Commands bound in child controls.
	/// </summary>
	public class SelectWithFocusOnPreviewMouseDownBehavior : SafeBehavior<DataGridRow>
	{
		public static readonly DependencyProperty IsEditingProperty = DependencyProperty.Register("IsEditing", typeof(bool), typeof(SelectWithFocusOnPreviewMouseDownBehavior),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None));

		public bool IsEditing
		{
			get
			{
				return (bool)GetValue(IsEditingProperty);
			}
			set
			{
				SetValue(IsEditingProperty, value);
			}
		}

		protected override void OnSetUp()
		{
			base.OnSetUp();
			AssociatedObject.PreviewMouseDown += OnPreviewMouseButtonDown;
		}

		protected override void OnCleanUp()
		{
			AssociatedObject.PreviewMouseDown -= OnPreviewMouseButtonDown;
			base.OnCleanUp();
		}

		private void OnPreviewMouseButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (IsEditing)
			{
				return;
			}

			AssociatedObject.IsSelected = true;
			if (HasObjectOrChildFocus(AssociatedObject))
			{
				return;
			}

			AssociatedObject.Focus();
		}

		/// <summary>
		/// Recursion stops at any node that is not a FrameworkElement.
		/// </summary>
		private bool HasObjectOrChildFocus(DependencyObject dependencyObject)
		{
			var child = dependencyObject as FrameworkElement;
			if (child == null)
			{
				return false;
			}

			if (IsElementFocused(child))
			{
				return true;
			}

			var childNumber = VisualTreeHelper.GetChildrenCount(child);
			for (var i = 0; i < childNumber; i++)
			{
				if (HasObjectOrChildFocus(VisualTreeHelper.GetChild(child, i)))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// An open ComboBox counts as focused, so a press while its drop-down is open leaves focus
		/// where it is.
		/// </summary>
		private static bool IsElementFocused(FrameworkElement element)
		{
			return element.IsFocused || IsOpenComboBox(element);
		}

		private static bool IsOpenComboBox(FrameworkElement element)
		{
			var box = element as ComboBox;
			return box != null && box.IsDropDownOpen;
		}
	}
}
