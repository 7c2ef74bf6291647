using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Jaldanex.Guide.Ui.Behaviors
{
	/// <summary>
	/// This class allows a nested scroll viewer to pass through its mouse wheel event to an outer scroll viewer. 
	/// </summary>
	public class BubbleMouseWheelEventBehavior : Behavior<UIElement>
	{
		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.PreviewMouseWheel += PreviewMouseWheelHandler;
		}

		protected override void OnDetaching()
		{
			AssociatedObject.PreviewMouseWheel -= PreviewMouseWheelHandler;
			base.OnDetaching();
		}

		private void PreviewMouseWheelHandler(object sender, MouseWheelEventArgs e)
		{
			if (e.Handled)
			{
				return;
			}

			e.Handled = true;
			var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
			{
				RoutedEvent = UIElement.MouseWheelEvent,
				Source = sender
			};
			AssociatedObject.RaiseEvent(eventArg);
		}
	}
}
