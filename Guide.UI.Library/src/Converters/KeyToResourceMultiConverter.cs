/*
 * Looks up a resource by key, as seen from a given element, for use in a MultiBinding: values[0]
 * is the key, and values[1] is the FrameworkElement whose TryFindResource does the lookup.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Jaldanex.Guide.Ui.Converters
{
	/// <summary>
	/// Converts a key (values[0]) and a FrameworkElement (values[1]) to a resource.
	/// </summary>
	public class KeyToResourceMultiConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values.Length < 2)
			{
				throw new ArgumentOutOfRangeException("values");
			}

			// The element is checked for null even when the key is null, so a null element always
			// throws.
			if (values[1] == null)
			{
				throw new ArgumentNullException("values", "the second parameter is null which is not allowed within this converter");
			}

			object result;

			var key = values[0];

			if (key != null)
			{
				var element = values[1] as FrameworkElement;
				if (element == null)
				{
					throw new ArgumentException("The second item in 'values' must be of type FrameworkElement or derived", "values");
				}

				var resource = element.TryFindResource(key);
				if (resource != null)
				{
					result = resource;
				}
				else
				{
					// A missing resource or a null key yields UnsetValue, so the binding falls
					// back to its FallbackValue or to the property's default.
					result = DependencyProperty.UnsetValue;
				}
			}
			else
			{
				result = DependencyProperty.UnsetValue;
			}

			return result;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			object[] result = null;

			if (targetTypes != null)
			{
				var length = targetTypes.Length;
				result = new object[length];

				for (var i = 0; i < length; i++)
				{
					result[i] = Binding.DoNothing;
				}
			}

			return result;
		}
	}
}
