/*
 * Reports whether a bound string is null or empty, with IsInverted flipping the answer.
 * ConvertBack returns UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;

namespace Jaldanex.Guide.Ui.Converters
{
    public class IsNullOrEmptyStringConverter : IValueConverter
    {
        public bool IsInverted { get; set; }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool returnValue;

            // Null is accepted and counts as empty. Any non-string value throws, naming the value
            // and its actual type.
            if (value != null && !(value is string))
            {
                var message = string.Format("The value '{0}' must be null or of type '{1}' but was '{2}'", value, typeof(string), value.GetType());
                throw new ArgumentException(message);
            }
            returnValue = string.IsNullOrEmpty((string)value);

            // When inverted, for example "abc" yields true and null or "" yields false.
            if (IsInverted)
            {
                returnValue = !returnValue;
            }

            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }


        #endregion
    }
}
