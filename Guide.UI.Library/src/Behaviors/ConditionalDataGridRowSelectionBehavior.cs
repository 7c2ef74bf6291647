/*
 * Selects the DataGridRow it is attached to when a mouse button is pressed on it and gives it
 * keyboard focus, unless the IsEditing property is true. OnSetUp hooks the left and right preview
 * mouse-down handlers, and OnCleanUp unhooks them. After a left press, the row takes focus only
 * when neither it nor any descendant in its visual tree is focused or is an open ComboBox, so a
 * child control keeps its focus. A right press always focuses the row.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Jaldanex.Guide.Ui.Behaviors
{
	/// <summary>
	/// Selects the DataGridRow and focuses it on MouseDown to be able to execute Commands bound in child controls.
	/// </summary>
	public class ConditionalDataGridRowSelectionBehavior : SafeBehavior<DataGridRow>
	{
		/// <summary>
		/// Set from outside. While it is true, both handlers return at once and leave selection and
		/// focus untouched.
		/// </summary>
		public static readonly DependencyProperty IsEditingProperty = DependencyProperty.Register("IsEditing", typeof(bool), typeof(ConditionalDataGridRowSelectionBehavior),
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

		private void OnPreviewMouseButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
		{
			if (mouseButtonEventArgs.ChangedButton == MouseButton.Right || IsEditing)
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
		/// Searches the visual tree depth-first. A node that is not a FrameworkElement returns
		/// false, and its children are not searched.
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

		private static bool IsElementFocused(FrameworkElement element)
		{
			return element.IsFocused || IsOpenComboBox(element);
		}

		private static bool IsOpenComboBox(FrameworkElement element)
		{
			var box = element as ComboBox;
			return box != null && box.IsDropDownOpen;
		}

		private void AssociatedObjectOnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
		{
			if (IsEditing)
			{
				return;
			}

			AssociatedObject.IsSelected = true;
			AssociatedObject.Focus();
		}

		protected override void OnSetUp()
		{
			base.OnSetUp();
			AssociatedObject.PreviewMouseLeftButtonDown += OnPreviewMouseButtonDown;
			AssociatedObject.PreviewMouseRightButtonDown += AssociatedObjectOnPreviewMouseRightButtonDown;
		}

		protected override void OnCleanUp()
		{
			AssociatedObject.PreviewMouseLeftButtonDown -= OnPreviewMouseButtonDown;
			AssociatedObject.PreviewMouseRightButtonDown -= AssociatedObjectOnPreviewMouseRightButtonDown;
			base.OnCleanUp();
		}
	}
}
