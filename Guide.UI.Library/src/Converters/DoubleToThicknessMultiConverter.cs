/*
 * Builds a Thickness from up to four bound values taken in the order Left, Top, Right, Bottom.
 * Only Left is required and missing sides stay 0. For example, values [5.0, "2"] give a Thickness
 * of 5, 2, 0, 0.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Jaldanex.Guide.Ui.Converters
{
    public class DoubleToThicknessMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 1)
            {
                throw new ArgumentException("There must at least the value for the left thickness be given.","values");
            }
            // Starts with Left set and the other sides at 0; each later side is overwritten only
            // if that many values were supplied.
            Thickness thickness = new Thickness(ExtractDoubleValueFromObject(values[0], culture), 0, 0, 0);
            if (values.Length > 1)
            {
                thickness.Top = ExtractDoubleValueFromObject(values[1], culture);
            }
            if (values.Length > 2)
            {
                thickness.Right = ExtractDoubleValueFromObject(values[2], culture);
            }
            if (values.Length > 3)
            {
                thickness.Bottom = ExtractDoubleValueFromObject(values[3], culture);
            }
            return thickness;
        }

        private double ExtractDoubleValueFromObject(object value, CultureInfo culture)
        {
            double extractedValue = 0;
            // UnsetValue counts as 0. Strings are parsed with the given culture, and any other
            // value must be a boxed double for the cast.
            if (value != DependencyProperty.UnsetValue)
            {
                var strValue = value as string;
                if (strValue != null)
                {
                    extractedValue = double.Parse(strValue, culture);
                }
                else
                {
                    extractedValue = (double) value;
                }
            }
            return extractedValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
