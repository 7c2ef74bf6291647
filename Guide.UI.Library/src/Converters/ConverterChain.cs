/*
 * Runs a value through an ordered list of converters, each one receiving the previous one's
 * output. Every step gets the same targetType, parameter and culture. For a chain [A, B], Convert
 * calls A then B, and ConvertBack calls B.ConvertBack then A.ConvertBack. An empty chain returns
 * the value unchanged, because Aggregate returns its seed.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Collections.Generic;

namespace Jaldanex.Guide.Ui.Converters
{
    /// <summary>
    /// Chains multiple value converters together to convert one value into another.
    /// </summary>
    public class ConverterChain : List<IValueConverter>, IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            return DoConversion(this, value, targetType, parameter, culture);
        }

        public object ConvertBack(
            object value,
            System.Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // Reverses a copy of the sequence so converters are undone in the opposite order to
            // Convert.
            return Enumerable.Reverse(this).Aggregate(
                value,
                (current, converter) => converter.ConvertBack(current, targetType, parameter, culture));
        }

        #endregion

        private object DoConversion(
            IEnumerable<IValueConverter> converters,
            object value,
            System.Type targetType,
            object parameter,
            CultureInfo culture)
        {
            return converters.Aggregate(
                value,
                (current, converter) => converter.Convert(current, targetType, parameter, culture));
        }
    }
}
