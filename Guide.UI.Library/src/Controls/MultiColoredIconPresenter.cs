using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Jaldanex.Guide.Ui.Controls
{
	/// <summary>
	/// The <see cref="MultiColoredIconPresenter" /> expects a <see cref="Grid"/> that contains <see cref="Path"/> objects as children. 
	/// Only the first two <see cref="Path"/> items are recognized as Primary or Secondary. 
	/// Primary and Secondary correspond to the first and second path in the Icon's DrawingGroup in the Icon's xaml (see the icons library).
	/// To be able to set custom fill brushes for Primary and Secondary, set the <see cref="PrimaryFillBrushProperty"/> and/or <see cref="SecondaryFillBrushProperty"/>.
	/// If the <see cref="PrimaryFillBrushProperty"/> and <see cref="SecondaryFillBrushProperty"/> are not set <see cref="MultiColoredIconPresenter"/> will use the default colors (see the icons library).
	/// These default colors are specified in the MultiColoredIconPresenter as static properties.
	/// </summary>
	public class MultiColoredIconPresenter : FrameworkElement
	{
		private const FrameworkPropertyMetadataOptions IconGridPropertyOptions =
			FrameworkPropertyMetadataOptions.AffectsMeasure
			| FrameworkPropertyMetadataOptions.AffectsArrange
			| FrameworkPropertyMetadataOptions.AffectsRender;

		public static readonly DependencyProperty IsStrechedProperty =
			DependencyProperty.Register("IsStreched", typeof(bool), typeof(MultiColoredIconPresenter),
				new FrameworkPropertyMetadata(false, IconGridPropertyOptions, IsStrechedChangedHandler));

		public static readonly DependencyProperty IconGridProperty =
			DependencyProperty.Register("IconGrid", typeof(Grid), typeof(MultiColoredIconPresenter),
				new FrameworkPropertyMetadata(null, IconGridPropertyOptions, IconGridPropertyChangedHandler));

		public static readonly Brush DefaultFillBrush = null;

		/// <summary>
		/// Dependency Property for the Primary Icon Fill Brush to be used instead of the icons primary default fill brush if set.
		/// </summary>
		public static readonly DependencyProperty PrimaryFillBrushProperty =
			DependencyProperty.RegisterAttached("PrimaryFillBrush", typeof(Brush), typeof(MultiColoredIconPresenter),
				new FrameworkPropertyMetadata(DefaultFillBrush, FrameworkPropertyMetadataOptions.Inherits, PrimaryFillBrushChangedHandler));

		/// <summary>
		/// Dependency Property for the Secondary Icon Fill Brush to be used instead of the icons secondary default fill brush if set.
		/// </summary>
		public static readonly DependencyProperty SecondaryFillBrushProperty =
			DependencyProperty.RegisterAttached("SecondaryFillBrush", typeof(Brush), typeof(MultiColoredIconPresenter),
				new FrameworkPropertyMetadata(DefaultFillBrush, FrameworkPropertyMetadataOptions.Inherits, SecondaryFillBrushChangedHandler));

		private readonly IList<Path> _paths = new List<Path>();
		private double _maxDesiredWidth;
		private double _maxDesiredHeight;

#pragma warning disable 618
		private static void IsStrechedChangedHandler(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
#pragma warning restore 618
		{
			var presenter = dependencyObject as MultiColoredIconPresenter;
			if (presenter == null)
			{
				throw new System.InvalidOperationException("DependencyObject must be the MultiColoredIconPresenter itself.");
			}

			presenter.InvalidateVisual();
		}

#pragma warning disable 618
		private static void IconGridPropertyChangedHandler(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
#pragma warning restore 618
		{
			var presenter = dependencyObject as MultiColoredIconPresenter;
			if (presenter == null)
			{
				throw new System.InvalidOperationException("DependencyObject must be the MultiColoredIconPresenter itself.");
			}

			var iconGrid = presenter.IconGrid;
			if (iconGrid != null)
			{
				presenter.IconGridChanged(iconGrid);
			}
			else
			{
				presenter._paths.Clear();
			}
		}

		private static void PrimaryFillBrushChangedHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var element = d as FrameworkElement;
			if (element == null)
			{
				throw new System.InvalidOperationException("DependencyObject must be a FrameworkElement.");
			}

			element.InvalidateVisual();
		}

		public static void SetPrimaryFillBrush(DependencyObject element, Brush value)
		{
			element.SetValue(PrimaryFillBrushProperty, value);
		}

		public static Brush GetPrimaryFillBrush(DependencyObject element)
		{
			return (Brush)element.GetValue(PrimaryFillBrushProperty);
		}

		private static void SecondaryFillBrushChangedHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var element = d as FrameworkElement;
			if (element == null)
			{
				throw new System.InvalidOperationException("DependencyObject must be a FrameworkElement.");
			}

			element.InvalidateVisual();
		}

		public static void SetSecondaryFillBrush(DependencyObject element, Brush value)
		{
			element.SetValue(SecondaryFillBrushProperty, value);
		}

		public static Brush GetSecondaryFillBrush(DependencyObject element)
		{
			return (Brush)element.GetValue(SecondaryFillBrushProperty);
		}

		public bool IsStreched
		{
			get
			{
				return (bool)GetValue(IsStrechedProperty);
			}
			set
			{
				SetValue(IsStrechedProperty, value);
			}
		}

		public Grid IconGrid
		{
			get
			{
				return (Grid)GetValue(IconGridProperty);
			}
			set
			{
				SetValue(IconGridProperty, value);
			}
		}

		private void IconGridChanged(Grid iconGrid)
		{
			// remove any existing contents
			_paths.Clear();

			// count how many paths we have in the grid
			var pathCount = iconGrid.Children.Count;

			System.Diagnostics.Debug.Assert(pathCount <= 2, "The MultiColorIconPresenter can only " +
				"handle up to 2 paths in the grid. Primary and Secondary.");

			// store the paths for rendering
			foreach (var element in iconGrid.Children)
			{
				var path = element as Path;
				if (path == null)
				{
					throw new System.InvalidOperationException("The IconGrid should only contain path objects.");
				}

				_paths.Add(path);
			}

			// we have new content that might change our size
			InvalidateMeasure();
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			// count how many paths we have in the grid
			var pathCount = _paths.Count;

			System.Diagnostics.Debug.Assert(pathCount <= 2, "The MultiColorIconPresenter can only " +
				"handle up to 2 paths in the grid. Primary and Secondary.");

			// draw the contents of the paths
			for (var i = 0; i < _paths.Count; i++)
			{
				var path = _paths[i];
				var fillBrush = path.Fill;

				// the first item in the icon container is the Primary path
				if (i == 0)
				{
					// override the standard brush if we have one
					var fillBrushProperty = (Brush)GetValue(PrimaryFillBrushProperty);
					if (fillBrushProperty != null && !fillBrushProperty.Equals(DefaultFillBrush))
					{
						fillBrush = fillBrushProperty;
					}
				}
				else if (i == 1)
				{
					// override the standard brush if we have one
					var fillBrushProperty = (Brush)GetValue(SecondaryFillBrushProperty);
					if (fillBrushProperty != null && !fillBrushProperty.Equals(DefaultFillBrush))
					{
						fillBrush = fillBrushProperty;
					}
				}

				if (IsStreched)
				{
					DrawStrechedPath(drawingContext, path, fillBrush);
				}
				else
				{
					drawingContext.DrawGeometry(fillBrush, new Pen(path.Stroke, path.StrokeThickness), path.Data);
				}
			}
		}

		private void DrawStrechedPath(DrawingContext drawingContext, Path path, Brush fillBrush)
		{
			var contentGeometry = path.Data;
			var contentBounds = contentGeometry.Bounds;
			var minDimension = System.Math.Min(contentBounds.Height, contentBounds.Width);

			if (minDimension > 0)
			{
				// calculate the scale transform that will ensure the smaller dimension of the
				// content is equal to the measured desired height.
				var scaleFactor = _maxDesiredHeight / minDimension;
				var scaleTransform = new ScaleTransform(scaleFactor, scaleFactor);

				// transform the content geometry
				var transformedGeometry = PathGeometry.CreateFromGeometry(contentGeometry);
				transformedGeometry.Transform = scaleTransform;
				transformedGeometry.Freeze();

				drawingContext.DrawGeometry(fillBrush, new Pen(path.Stroke, path.StrokeThickness), transformedGeometry);
			}
		}

		protected override System.Windows.Size MeasureOverride(System.Windows.Size availableSize)
		{
			// reset computed desired values
			_maxDesiredWidth = 0;
			_maxDesiredHeight = 0;

			// iterate all paths to get the maximum desired size
			foreach (var path in _paths)
			{
				// measure the desired size of this path
				path.Measure(availableSize);

				// find any greater desired dimension
				var pathWidth = path.DesiredSize.Width - 1;
				if (_maxDesiredWidth < pathWidth)
				{
					_maxDesiredWidth = pathWidth;
				}

				var pathHeight = path.DesiredSize.Height - 1;
				if (_maxDesiredHeight < pathHeight)
				{
					_maxDesiredHeight = pathHeight;
				}
			}

			return new System.Windows.Size(_maxDesiredWidth, _maxDesiredHeight);
		}

		protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
		{
			return new System.Windows.Size(_maxDesiredWidth, _maxDesiredHeight);
		}
	}
}
