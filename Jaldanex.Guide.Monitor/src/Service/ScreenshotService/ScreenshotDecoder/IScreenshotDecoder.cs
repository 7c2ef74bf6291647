/*
 * Turns raw screenshot bytes with given width and height into a writeable bitmap.
 */
using System.Windows.Media.Imaging;

namespace Jaldanex.Guide.Monitor.Service.ScreenshotService.ScreenshotDecoder
{
    interface IScreenshotDecoder
    {
        WriteableBitmap DecodeBitmapSource(byte[] data, ushort width, ushort height);
    }
}
