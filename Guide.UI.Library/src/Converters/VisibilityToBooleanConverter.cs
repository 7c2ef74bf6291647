/*
 * Maps Visibility to bool and back, treating only Visible as true.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Jaldanex.Guide.Ui.Converters
{
    public class VisibilityToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (!(value is Visibility))
            {
                throw new ArgumentException("value must be type of Visibility", "value");
            }

            var result = false;
            var enumValue = (Visibility) value;
            // Hidden and Collapsed both give false.
            switch (enumValue)
            {
                case Visibility.Visible:
                    result = true;
                    break;
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and false both give Collapsed, so Hidden is never produced. A Hidden value
            // converted and then converted back becomes Collapsed.
            var result = Visibility.Collapsed;
            if (null != value)
            {
                if (!(value is bool))
                {
                    throw new ArgumentException("If value is not null, it must be type of bool", "value");
                }

                var switchValue = (bool) value;
                if (switchValue)
                {
                    result = Visibility.Visible;
                }
            }
            return result;
        }
    }
}
