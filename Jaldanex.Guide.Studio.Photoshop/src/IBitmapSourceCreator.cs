/*
 * Contract for wrapping raw pixel bytes of a given size, pixel format and row stride in a WPF
 * BitmapSource.
 */
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Jaldanex.Guide.Studio.Photoshop
{
	internal interface IBitmapSourceCreator
	{
		BitmapSource CreateBitmap(int width, int height, PixelFormat pixelFormat, byte[] pixels, int stride);
	}
}
