// Stand-in for the Studio editor (host program, not in this repository): shows a rendered target bitmap (a
// thumbnail's) as an image source.
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Jaldanex.Guide.Studio.UI.Shared
{
    /// <summary>Gives the bitmap's Image (any object with a BitmapSource Image property), else null.</summary>
    public class TargetBitmapConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.GetType().GetProperty("Image")?.GetValue(value) as BitmapSource;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
