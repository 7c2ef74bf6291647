/*
 * Maps a bool to one of two configurable Visibility values and back, defaulting to Visible for
 * true and Collapsed for false.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Jaldanex.Guide.Ui.Converters
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        #region Properties

        public Visibility FalseVisibilityValue { get; set; }

        public Visibility TrueVisibilityValue { get; set; }

        #endregion

        #region Constructor

        public BoolToVisibilityConverter()
        {
            TrueVisibilityValue = Visibility.Visible;
            FalseVisibilityValue = Visibility.Collapsed;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Throws for null or any non-bool value instead of falling back to a default visibility.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (!(value is bool))
            {
                throw new ArgumentException("value must be type of bool");
            }

            var result = (bool) value ? TrueVisibilityValue : FalseVisibilityValue;
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (!(value is Visibility))
            {
                throw new ArgumentException("value must be type of Visibility");
            }

            bool returnValue;

            // The true value is checked first, so if both properties are set to the same
            // Visibility, ConvertBack always returns true.
            if(value.Equals(TrueVisibilityValue))
            {
                returnValue = true;
            }
            else if (value.Equals(FalseVisibilityValue))
            {
                returnValue = false;
            }
            else
            {
                // Reached for a Visibility matching neither property. For example, Hidden with the
                // defaults Visible and Collapsed ends up here.
                throw new NotSupportedException("This Visibility is not supported by this converter.");
            }

            return returnValue;
        }

        #endregion
    }
}
