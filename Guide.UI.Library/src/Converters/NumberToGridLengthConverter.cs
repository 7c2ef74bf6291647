/*
 * Converts an int or double into a GridLength whose unit is given by a GridUnitType parameter, and
 * converts back by returning the length's numeric value. Zero maps to Auto in one direction, and
 * Auto maps to 0.0 in the other.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Jaldanex.Guide.Ui.Converters
{
    public class NumberToGridLengthConverter : IValueConverter
    {
        #region IValueConverter members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            //handle argument exceptions
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            // Only boxed double or int is accepted; float, decimal and strings are rejected.
            if (!(value is double) && !(value is int))
            {
                throw new ArgumentException("value is not of type double or int.");
            }
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            // if value = 0 -> no need for calculation we know, l: Auto
            if (Equals(value, 0.0) || Equals(value, 0))
            {
                return GridLength.Auto;
            }

            if (!(parameter is GridUnitType))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Parameter '{0}' should be of enumeration type GridUnitType.", parameter));
            }
            if (Equals(parameter, GridUnitType.Auto))
            {
                //using the GridUnitType.Auto makes no sense, because it adds padding to cells and makes them bigger than intended
                //For more info see, https://msdn.microsoft.com/en-us/library/system.windows.controls.gridunittype.aspx
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Parameter '{0}' type GridUnitType.Auto result in the size of the content element of the Grid definition. Please use Auto directly without this using this converter", parameter));
            }

            double doubleValue;
            if (value is int)
            {
                doubleValue = System.Convert.ToDouble(value);
            }
            else
            {
                doubleValue = (double) value;
            }

            GridLength gridLength = GridLength.Auto;
            var gridUnitType = (GridUnitType) parameter;
            // Pixel creates a pixel length and Star creates a star length. For example, 2 with
            // Star gives 2*, and 40 with Pixel gives 40 pixels.
            switch (gridUnitType)
            {
                case GridUnitType.Pixel:
                    gridLength = new GridLength(doubleValue);
                    break;
                case GridUnitType.Star:
                    gridLength = new GridLength(doubleValue, gridUnitType);
                    break;
            }
            return gridLength;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            //handle argument exceptions
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (!(value is GridLength))
            {
                throw new ArgumentException("value is not of type GridLength.");
            }

            // if gridlenght = auto -> no need for calculation it is 0.0
            if (Equals(value, GridLength.Auto))
            {
                // Auto returns 0.0 before the parameter is checked, so a null parameter is
                // accepted in this case.
                return 0.0;
            }
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            if (!(parameter is GridUnitType))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Parameter '{0}' should be of enumeration type GridUnitType.", parameter));
            }

            double val = 0.0;
            var gridLength = (GridLength) value;
            // The parameter, not the unit stored in the GridLength, decides the result. For
            // example, 3* with parameter Pixel returns 3.0, while any non-Auto length with
            // parameter Auto returns 0.0.
            switch ((GridUnitType) parameter)
            {
                case GridUnitType.Auto:
                    val = 0.0;
                    break;
                case GridUnitType.Pixel:
                    val = gridLength.Value;
                    break;
                case GridUnitType.Star:
                    val = gridLength.Value;
                    break;
            }

            return val;
        }

        #endregion
    }
}
