/*
 * Replaces each tab in a bound string with four spaces for display, returning UnsetValue for
 * non-string input and for any ConvertBack.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.Converters
{
    public class TabToSpacesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The replacement is a fixed four spaces per tab and is not aligned to tab stops.
            return value is string stringValue ? 
                stringValue.Replace("\t", "    ") : 
                DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
