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
            CornerRadius thickness = new CornerRadius { TopLeft = GetValueFrom(values, 0), TopRight = GetValueFrom(values, 1), BottomRight = GetValueFrom(values, 2), BottomLeft = GetValueFrom(values, 3)};
            return thickness;
        }

        private double GetValueFrom(object[] values, int index)
        {
            if (values.Length <= index)
            {
                return 0;
            }

            return ExtractDoubleValueFromObject(values[index]);
        }

        private double ExtractDoubleValueFromObject(object value)
        {
            double extractedValue = 0;
            if (value != DependencyProperty.UnsetValue)
            {
                var strValue = value as string;
                if (strValue != null)
                {
                    extractedValue = double.Parse(strValue);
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
