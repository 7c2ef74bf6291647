using System;
using System.Globalization;
using System.Windows.Data;

namespace Jaldanex.Guide.Ui.Converters
{
    /// <summary>
    /// A helper class to invert the boolean value being passed to it.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(bool))]
    public class InverseBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var nullableBool = value as bool?;
            if(!nullableBool.HasValue)
            {
                throw new InvalidOperationException("The target must be a boolean");
            }
            return !nullableBool.Value;
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var nullableBool = value as bool?;
            if(!nullableBool.HasValue)
            {
                throw new InvalidOperationException("The target must be a boolean");
            }
            return !nullableBool.Value;
        }
    }
}
