using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Jaldanex.Guide.Ui.Converters
{
	/// <summary>
	/// This converter converts two values based on their values. If the second value equals the first value
	/// minus one the visibility is set to hidden otherwise visible.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
	public class LastColumnToVisibilityConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values[0] is int && values[1] is int)
			{
				var first = (int)values[0];
				var second = (int)values[1];

				if (second == first - 1)
				{
					return Visibility.Hidden;
				}
			}

			return Visibility.Visible;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return new object[] { DependencyProperty.UnsetValue, DependencyProperty.UnsetValue };
		}
	}
}
