/*
 * Chooses the color picker's display mode from a flag: true shows the color canvas, anything else
 * shows the palette, and ConvertBack maps the modes back to the flag.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Xceed.Wpf.Toolkit;

namespace Jaldanex.Guide.Ui.Converters
{

    public class BoolToColorModeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool)
            {
                var show = (bool)value;
                if (show)
                {
                    return ColorMode.ColorCanvas;
                }
            }
            // False, null and non-bool values all fall through to the palette.
            return ColorMode.ColorPalette;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ColorMode)
            {
                var show = (ColorMode)value;
                if (show == ColorMode.ColorCanvas)
                {
                    return true;
                }
            }
            // Any mode other than ColorCanvas, or a value that is not a ColorMode, reads back as
            // false.
            return false;
        }
    }

}
