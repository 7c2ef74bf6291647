/*
 * Builds a CornerRadius from up to four bound values taken in the order TopLeft, TopRight,
 * BottomRight, BottomLeft. Any position not supplied becomes 0. For example, values ["4", 2.0]
 * give radii 4, 2, 0, 0.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Jaldanex.Guide.Ui.Converters
{
    public class DoubleToCornerRadiusMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 1)
            {
                throw new ArgumentException("There must at least the value for the left thickness be given.", "values");
            }
            // At least one value is required; the remaining corners fall back to 0 through
            // GetValueFrom.
            CornerRadius thickness = new CornerRadius { TopLeft = GetValueFrom(values, 0, culture), TopRight = GetValueFrom(values, 1, culture), BottomRight = GetValueFrom(values, 2, culture), BottomLeft = GetValueFrom(values, 3, culture)};
            return thickness;
        }

        private double GetValueFrom(object[] values, int index, CultureInfo culture)
        {
            if (values.Length <= index)
            {
                return 0;
            }

            return ExtractDoubleValueFromObject(values[index], culture);
        }

        private double ExtractDoubleValueFromObject(object value, CultureInfo culture)
        {
            double extractedValue = 0;
            // UnsetValue, as from a binding that has not resolved yet, counts as 0 instead of
            // throwing.
            if (value != DependencyProperty.UnsetValue)
            {
                var strValue = value as string;
                if (strValue != null)
                {
                    // Strings are parsed with the binding culture, so the decimal separator
                    // follows that culture.
                    extractedValue = double.Parse(strValue, culture);
                }
                else
                {
                    // Any non-string value must be a boxed double for this unboxing cast.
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
