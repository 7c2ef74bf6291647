using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Jaldanex.Guide.Ui.Controls
{
	/// <summary>
	/// This visual adorner component observes what the mouse cursor is up, 
	/// and renders a visual above the <see cref="AdornerLayer"/> of the <see cref="UIElement"/> 
	/// that is specified as the to adorn. In a sense of behaving basically like the mouse cursor changes itself.
	/// </summary>
	public class MouseCursorAdorner : Adorner
	{
		public static readonly DependencyProperty IsCenteredProperty =
			DependencyProperty.Register("IsCentered", typeof(bool), typeof(MouseCursorAdorner), new PropertyMetadata(true));

		private FrameworkElement _visual;

		public bool IsCentered
		{
			get
			{
				return (bool)GetValue(IsCenteredProperty);
			}
			set
			{
				SetValue(IsCenteredProperty, value);
			}
		}

		public MouseCursorAdorner(UIElement adornedElement, FrameworkElement visualToRender)
			: base(adornedElement)
		{
			Visual = visualToRender;

			// By default, the Adorner always occupies the space of the UIElement 
			// it is being bound to. This Arrange method forces the Visual to render at the point
			// of the mouse cursor.
			IsHitTestVisible = false;
			ArrangeOverride(_visual.RenderSize);
		}

		/// <summary>
		/// Visual to render as the adorner for the specified AdornedElement.
		/// </summary>
		public FrameworkElement Visual
		{
			get
			{
				return _visual;
			}
			set
			{
				if (_visual != null)
				{
					RemoveVisualChild(_visual);
				}

				_visual = value;

				if (_visual != null)
				{
					// Makes the Visual a visual child of the parent
					AddVisualChild(_visual);
				}
			}
		}

		protected override int VisualChildrenCount
		{
			get
			{
				return 1;
			}
		}

		protected override Visual GetVisualChild(int index)
		{
			if (index != 0)
			{
				throw new System.ArgumentOutOfRangeException();
			}

			return _visual;
		}

		protected override Size MeasureOverride(Size constraint)
		{
			_visual.Measure(constraint);

			return _visual.DesiredSize;
		}

		protected override Size ArrangeOverride(System.Windows.Size finalSize)
		{
			var cursorPosition = Mouse.GetPosition(AdornedElement);

			var arrangePoint = cursorPosition;

			if (IsCentered)
			{
				arrangePoint = new Point(cursorPosition.X - (finalSize.Width / 2), cursorPosition.Y - (finalSize.Height / 2));
			}

			_visual.Arrange(new Rect(arrangePoint, finalSize));
			return new System.Windows.Size(_visual.ActualWidth, _visual.ActualHeight);
		}
	}
}
