/*
 * Keeps each GridView column of a ListView between a per-column minimum and maximum width, and
 * stretches one chosen column to take up whatever width the other columns leave. The limits and
 * the fill flag are attached properties set on each GridViewColumn. Handlers for SizeChanged and
 * for Thumb drags (column header resizing) are added on Loaded and removed on Unloaded. Each event
 * calls ResizeColumns, which does nothing until Loaded has set _loaded; after that it clamps every
 * column and then sizes the fill column.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using Jaldanex.Guide.Ui.Controls;

namespace Jaldanex.Guide.Ui.Behaviors
{
	/// <summary>
	/// This class allows a GridView to specify a maximum and a minimum width for each column, and
	/// to set a specific column to resize automatically to fill any remaining space.
	/// Additionally ensures that all columns have a width of zero (or greater) otherwise strange effects occur with the columns.
	/// </summary>
	public class ListViewLayoutBehavior : Behavior<ListView>
	{
		public static readonly DependencyProperty MinColumnWidthProperty = DependencyProperty.RegisterAttached(
			"MinColumnWidth", typeof(float), typeof(ListViewLayoutBehavior), new FrameworkPropertyMetadata(0.0f));

		public static readonly DependencyProperty MaxColumnWidthProperty = DependencyProperty.RegisterAttached(
			"MaxColumnWidth", typeof(float), typeof(ListViewLayoutBehavior), new FrameworkPropertyMetadata(0.0f));

		public static readonly DependencyProperty IsFillColumnProperty = DependencyProperty.RegisterAttached(
			"IsFillColumn", typeof(bool), typeof(ListViewLayoutBehavior), new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Kept in a field so that the delegate instance given to AddHandler is the same one later
		/// given to RemoveHandler.
		/// </summary>
		private readonly DragDeltaEventHandler _dragDeltaEventHandler;
		private GridViewColumn _fillColumn;
		private GridView _view;
		private bool _loaded;

		public static float GetMinColumnWidth(DependencyObject d)
		{
			return (float)d.GetValue(MinColumnWidthProperty);
		}

		public static void SetMinColumnWidth(DependencyObject d, float value)
		{
			d.SetValue(MinColumnWidthProperty, value);
		}

		public static float GetMaxColumnWidth(DependencyObject d)
		{
			return (float)d.GetValue(MaxColumnWidthProperty);
		}

		public static void SetMaxColumnWidth(DependencyObject d, float value)
		{
			d.SetValue(MaxColumnWidthProperty, value);
		}

		public static bool GetIsFillColumn(DependencyObject d)
		{
			return (bool)d.GetValue(IsFillColumnProperty);
		}

		public static void SetIsFillColumn(DependencyObject d, bool value)
		{
			d.SetValue(IsFillColumnProperty, value);
		}

		public ListViewLayoutBehavior()
		{
			_dragDeltaEventHandler = OnDragDelta;
		}

		/// <summary>
		/// Only a locally set value counts. A value that comes from a style or from the metadata
		/// default makes this false, so the related limit or fill flag is ignored.
		/// </summary>
		private bool HasProperty(DependencyObject d, DependencyProperty p)
		{
			return d.ReadLocalValue(p) != DependencyProperty.UnsetValue;
		}

		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.Loaded += OnLoaded;
			AssociatedObject.Unloaded += OnUnloaded;
		}

		protected override void OnDetaching()
		{
			AssociatedObject.Loaded -= OnLoaded;
			AssociatedObject.Unloaded -= OnUnloaded;
			base.OnDetaching();
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			AssociatedObject.SizeChanged += OnSizeChanged;
			// handledEventsToo is true, so this handler still runs for drag events that another
			// element has already marked handled.
			AssociatedObject.AddHandler(Thumb.DragDeltaEvent, _dragDeltaEventHandler, true);

			_view = AssociatedObject.View as GridView;
			_fillColumn = GetFillCollumn();

			// Only resize the columns once we have loaded otherwise actualwidth may be zero, causing
			// columns to be set to zero width.
			_loaded = true;
		}

		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			_loaded = false;
			AssociatedObject.SizeChanged -= OnSizeChanged;
			AssociatedObject.RemoveHandler(Thumb.DragDeltaEvent, _dragDeltaEventHandler);
		}

		private void OnDragDelta(object source, DragDeltaEventArgs e)
		{
			ResizeColumns();
		}

		private void OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			ResizeColumns();
		}

		private GridViewColumn GetFillCollumn()
		{
			if (_view == null)
			{
				return null;
			}

			foreach (var column in _view.Columns)
			{
				// The first column with a locally set IsFillColumn of true wins. Any later flagged
				// columns are sized like ordinary columns.
				if (HasProperty(column, IsFillColumnProperty) && GetIsFillColumn(column))
				{
					return column;
				}
			}

			return null;
		}

		private void ResizeColumns()
		{
			if (!_loaded)
			{
				return;
			}

			// The View and the fill column are read again on every resize, so a View replaced
			// after loading is picked up.
			_view = AssociatedObject.View as GridView;
			_fillColumn = GetFillCollumn();

			if (_view == null)
			{
				return;
			}

			foreach (var column in _view.Columns)
			{
				LimitMinColumnWidth(column);
				LimitMaxColumnWidth(column);
			}

			UpdateFillColumn();
		}

		/// <summary>
		/// A column whose ActualWidth is below its minimum gets that minimum as its Width. A column
		/// that is already wider is left alone.
		/// </summary>
		private void LimitMinColumnWidth(GridViewColumn column)
		{
			if (!HasProperty(column, MinColumnWidthProperty))
			{
				return;
			}

			if (column.ActualWidth < GetMinColumnWidth(column))
			{
				column.Width = GetMinColumnWidth(column);
			}
		}

		private void LimitMaxColumnWidth(GridViewColumn column)
		{
			if (!HasProperty(column, MaxColumnWidthProperty))
			{
				return;
			}

			if (column.ActualWidth > GetMaxColumnWidth(column))
			{
				column.Width = GetMaxColumnWidth(column);
			}
		}

		private void UpdateFillColumn()
		{
			if (_fillColumn == null)
			{
				return;
			}

			var viewWidth = AssociatedObject.ActualWidth;
			var otherColumnWidth = GetOtherColumnWidth();
			// Example: a ListView 500 wide whose other columns are 120 and 80 gives the fill
			// column 300. If the other columns total 600, the result is clamped to 0 instead of
			// -100. The fill column's own minimum and maximum are not applied to this width.
			var width = Math.Max(viewWidth - otherColumnWidth, 0);

			_fillColumn.Width = width;
		}

		private double GetOtherColumnWidth()
		{
			if (_view == null)
			{
				return 0;
			}

			var otherColumnsWidth = 0.0d;

			foreach (var column in _view.Columns)
			{
				if (column != _fillColumn)
				{
					otherColumnsWidth += column.ActualWidth;
				}
			}

			return otherColumnsWidth;
		}
	}
}
