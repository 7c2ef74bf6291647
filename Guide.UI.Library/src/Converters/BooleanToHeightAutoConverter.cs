/*
 * Converts a flag to a grid row or column size: true takes one star share of the remaining space,
 * and false sizes to content. ConvertBack reverses only those two exact values.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Jaldanex.Guide.Ui.Converters
{
    /// <summary>
    ///     Provides a converter that interprets the boolean value as true = stretch and false = content height / min height
    /// </summary>
    [ValueConversion(typeof(bool), typeof(GridLength))]
    public sealed class BooleanToHeightAutoConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool))
            {
                // Non-bool input yields null rather than a GridLength.
                return null;
            }

            return (bool)value
                ? new GridLength(1.0, GridUnitType.Star)
                : new GridLength(1.0, GridUnitType.Auto);
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Equality compares both unit type and value, so "2*" matches neither case and returns
            // null.
            if (Equals(value, new GridLength(1.0, GridUnitType.Star)))
            {
                return true;
            }

            if (Equals(value, new GridLength(1.0, GridUnitType.Auto)))
            {
                return false;
            }

            return null;
        }
    }
}
