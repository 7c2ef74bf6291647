/*
 * Turns raw screenshot data of 4 bytes per pixel into a WPF bitmap, swapping the first and third
 * byte of each pixel before copying the data in.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Jaldanex.Guide.Monitor.Service.ScreenshotService.ScreenshotDecoder
{
    [Export(typeof(IScreenshotDecoder))]
    internal class ScreenshotDecoder : IScreenshotDecoder
    {
        public WriteableBitmap DecodeBitmapSource(byte[] data, ushort width, ushort height)
        {
            int stride = width * 4;
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }
            // Longer data is accepted and its extra bytes are ignored. The long cast keeps
            // width*4*height from overflowing int.
            if (data.LongLength < (long)stride * height)
            {
                throw new ArgumentException($"Screenshot data length [{data.LongLength}] does not match size [{width}x{height}]", nameof(data));
            }

            var result = new WriteableBitmap(width, height, 96.0, 96.0, PixelFormats.Pbgra32, null);
            result.Lock();
            var rect = new Int32Rect(0, 0, width, height);

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // Rows are stride bytes apart: for width 2, pixel (1,1) starts at 1*8+1*4 =
                    // 12.
                    int position = (y * stride) + (x * 4);
                    byte tmpB = data[position];
                    byte tmpG = data[position + 1];
                    byte tmpR = data[position + 2];
                    byte tmpA = data[position + 3];

                    // The swap is written back into the caller's array, so data is changed after
                    // the call.
                    data[position] = tmpR;
                    data[position + 1] = tmpG;
                    data[position + 2] = tmpB;
                    data[position + 3] = tmpA;
                }
            }
            result.WritePixels(rect, data, stride, 0);
            result.Unlock();
            return result;
        }
    }
}
