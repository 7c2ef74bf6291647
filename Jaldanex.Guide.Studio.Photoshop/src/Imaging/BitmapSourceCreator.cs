/*
 * Wraps a pixel buffer in a WPF bitmap at 96 DPI with no palette, then freezes it, making it
 * immutable and usable from other threads.
 */
using System.ComponentModel.Composition;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Jaldanex.Guide.Studio.Photoshop.Imaging
{
    [Export(typeof(IBitmapSourceCreator))]
    internal class BitmapSourceCreator : IBitmapSourceCreator
    {
        private const double DPI = 96;

        public BitmapSource CreateBitmap(int width, int height, PixelFormat pixelFormat, byte[] pixels, int stride)
        {
            BitmapSource bitmap = BitmapSource.Create(width, height, DPI, DPI, pixelFormat, null, pixels, stride);
            bitmap.Freeze();
            return bitmap;
        }
    }
}
