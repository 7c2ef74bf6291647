using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Jaldanex.Guide.Ui.Behaviors
{
	/// <summary>
	/// Sets the IsPopupNearLeftScreenEdge Property to true when the popup 
	/// is opened near (Threshold) to the left edge of the screen.
	/// The popup can then adjust itself, for example by changing its placement.
	/// </summary>
	public class PopupIsNearLeftScreenEdgeBehavior : Behavior<System.Windows.Controls.Primitives.Popup>
	{
		public static readonly DependencyProperty IsPopupNearLeftScreenEdgeProperty
			= DependencyProperty.Register("IsPopupNearLeftScreenEdge", typeof(bool), typeof(PopupIsNearLeftScreenEdgeBehavior), new PropertyMetadata(false));

		public static readonly DependencyProperty ThresholdProperty
			= DependencyProperty.Register("Threshold", typeof(double), typeof(PopupIsNearLeftScreenEdgeBehavior), new PropertyMetadata(0d));

		public bool IsPopupNearLeftScreenEdge
		{
			get
			{
				return (bool)GetValue(IsPopupNearLeftScreenEdgeProperty);
			}
			set
			{
				SetValue(IsPopupNearLeftScreenEdgeProperty, value);
			}
		}

		public double Threshold
		{
			get
			{
				return (double)GetValue(ThresholdProperty);
			}
			set
			{
				SetValue(ThresholdProperty, value);
			}
		}

		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.Opened += PopupOpenedHandler;
		}

		protected override void OnDetaching()
		{
			AssociatedObject.Opened -= PopupOpenedHandler;
			base.OnDetaching();
		}
		
		private void PopupOpenedHandler(object sender, System.EventArgs eventArgs)
		{
			var point = AssociatedObject.TransformToAncestor(Application.Current.MainWindow).Transform(new Point(0, 0));
			if (point.X > 0 && point.X < Threshold)
			{
				IsPopupNearLeftScreenEdge = true;
				return;
			}
		
			IsPopupNearLeftScreenEdge = false;
		}
	}
}
