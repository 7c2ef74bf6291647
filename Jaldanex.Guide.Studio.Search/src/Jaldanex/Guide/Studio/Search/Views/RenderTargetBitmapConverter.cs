using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Jaldanex.Guide.Studio.Search.Views
{
    /// <summary>
    /// Converts a value to a <see cref="RenderTargetBitmap"/> via <see cref="ContentPresenter"/> rendering.
    /// </summary>
    public class RenderTargetBitmapConverter : IValueConverter
    {
        /// <summary>
        /// Converts the given value to a <see cref="RenderTargetBitmap"/> by rendering it as content of a <see cref="ContentPresenter"/>.
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <param name="targetType">Type to convert to (ignored)</param>
        /// <param name="parameter">ConverterParameter (ignored)</param>
        /// <param name="culture">Culture (ignored)</param>
        /// <returns><see cref="RenderTargetBitmap"/> of the rendered value</returns>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            var contentPresenter = new ContentPresenter
            {
                Content = value
            };

            contentPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            contentPresenter.Arrange(new Rect(new Point(0, 0), contentPresenter.DesiredSize));
            contentPresenter.UpdateLayout();

            if ((int)contentPresenter.DesiredSize.Width <= 0 || (int)contentPresenter.DesiredSize.Height <= 0)
            {
                return DependencyProperty.UnsetValue;
            }

            using (GetHwndSource(contentPresenter))
            {
                var bitmap = new RenderTargetBitmap((int)contentPresenter.DesiredSize.Width, (int)contentPresenter.DesiredSize.Height, DPI, DPI, PixelFormats.Default);
                bitmap.Render(contentPresenter);

                return bitmap;
            }
        }

        private static HwndSource GetHwndSource(ContentPresenter contentPresenter)
        {
            return new HwndSource(default(HwndSourceParameters)) { RootVisual = contentPresenter };
        }

        /// <summary>
        /// Does not support conversions from <see cref="RenderTargetBitmap"/> back to the original value.
        /// </summary>
        /// <param name="value">Value to convert back</param>
        /// <param name="targetType">Target type to convert to back (ignored)</param>
        /// <param name="parameter">ConverterParameter (ignored)</param>
        /// <param name="culture">Culture (ignored)</param>
        /// <returns><see cref="DependencyProperty.UnsetValue"/></returns>
        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }


        private const int DPI = 96;
    }
}
