/*
 * Combines several bound values into one bool with And or Or, chosen by the converter parameter.
 * ConvertBack returns null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Jaldanex.Guide.Ui.Converters
{
    /// <summary>
    /// MultiValueConverter transforming the given values using a specified logical operation.
    /// </summary>
    public class LogicalMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// Keyed by boxed operation enum values. The lookup uses Equals, so the parameter must be
        /// that enum value itself. A string such as "Or" finds no entry and throws.
        /// </summary>
        private static readonly Dictionary<object, Func<object[], CultureInfo, object>> ConversionDictionary = new Dictionary<object, Func<object[], CultureInfo, object>>
        {
            { LogicalMultiConverterOperation.Or, OrValues },
            { LogicalMultiConverterOperation.And, AndValues }
        };

        #region IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            if (values.Length == 0)
            {
                throw new InvalidOperationException("values must not be empty.");
            }

            // Falls back to the invariant culture when the binding supplies none; the culture is
            // used when strings are turned into bools.
            var calculationCulture = culture ?? System.Globalization.CultureInfo.InvariantCulture;

            Func<object[], CultureInfo, object> operationFunction;
            var containsOperation = ConversionDictionary.TryGetValue(parameter, out operationFunction);

            if (!containsOperation)
            {
                throw new InvalidOperationException("The given operation is not supported");
            }

            return operationFunction(values, calculationCulture);
        }

        private static object AndValues(object[] values, CultureInfo culture)
        {
            // UnsetValue counts as false, and All stops at the first false. For example, [true,
            // UnsetValue] gives false here and true from OrValues.
            return values.All(value => value != DependencyProperty.UnsetValue && System.Convert.ToBoolean(value, culture));
        }

        private static object OrValues(object[] values, CultureInfo culture)
        {
            return values.Any(value => value != DependencyProperty.UnsetValue && System.Convert.ToBoolean(value, culture));
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        /// <returns>Returns <c>NULL</c>.</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
