using System;
using System.Globalization;
using System.Windows.Data;

namespace Jaldanex.Guide.Ui.Converters
{
    public class MathMultiConverter : IMultiValueConverter
    {
        public const string Multiplication = "*";
        public const string Substraction = "-";
        public const string Addition = "+";

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double result = 0;

            if (values == null)
            {
                throw new ArgumentNullException("values");
            }
            if (values.Length == 0)
            {
                throw new InvalidOperationException("values must not be empty.");
            }

            var operation = parameter as string;
            if (operation == null)
            {
                throw new InvalidOperationException("The given operation is not supported.");
            }
            var calculationCulture = CultureInfo.InvariantCulture;
            if (culture != null)
            {
                calculationCulture = culture;
            }

            // The parameter is compared by Equals, so it must be one of these exact one-character
            // strings; anything else throws.
            if (parameter.Equals(Multiplication))
            {
                // Multiplication starts from 1 and addition from 0, so a single value is returned
                // unchanged by either.
                result = 1;
                foreach (var value in values)
                {
                    result *= System.Convert.ToDouble(value, calculationCulture);
                }
            }
            else if (parameter.Equals(Substraction))
            {
                // The first value is the minuend and every later value is subtracted from it. For
                // example, [10, 3, 2] gives 5.
                result = System.Convert.ToDouble(values[0], calculationCulture);
                for (var i = 1; i < values.Length; i++)
                {
                    result -= System.Convert.ToDouble(values[i], calculationCulture);
                }
            }
            else if (parameter.Equals(Addition))
            {
                result = 0;
                foreach (var value in values)
                {
                    result += System.Convert.ToDouble(value, calculationCulture);
                }
            }
            else
            {
                throw new InvalidOperationException("The given operation is not supported.");
            }
            return result;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        /// <returns>Returns <c>NULL</c>.</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
