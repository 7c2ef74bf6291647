/*
 * Turns a layer's decoded channels into 8-bit BGRA pixels, with one exported combiner each for RGB
 * and CMYK; a caller picks the one whose CanHandle accepts the colour mode and depth. Each channel
 * is read as width × height samples of bitDepth / 8 bytes, scaled to 0..1 and rounded to a byte.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Media;

namespace Jaldanex.Guide.Studio.Photoshop.Imaging
{
    [Export(typeof(IChannelImageCombiner))]
    internal class RgbChannelImageCombiner : ChannelImageCombiner
    {
        protected override ColorMode ColorMode => ColorMode.Rgb;
    }

    [Export(typeof(IChannelImageCombiner))]
    internal class CmykChannelImageCombiner : ChannelImageCombiner
    {
        protected override ColorMode ColorMode => ColorMode.Cmyk;
    }

    /// <summary>
    /// Combines the colour channels of 8, 16 or 32 bits, with the transparency channel (-1) when
    /// there is one, into 8-bit BGRA pixels. CMYK values are stored inverted (255 = no ink).
    /// </summary>
    internal abstract class ChannelImageCombiner : IChannelImageCombiner
    {
        protected abstract ColorMode ColorMode { get; }

        public bool CanHandle(ColorMode colorMode, short bitDepth)
        {
            return colorMode == ColorMode && (bitDepth == 8 || bitDepth == 16 || bitDepth == 32);
        }

        /// <summary>
        /// Rounds each row up to whole bytes: Bgra32 at width 3 gives (3 × 32 + 7) / 8 = 12.
        /// </summary>
        public int GetStrideForPixelFormat(int width, PixelFormat pixelFormat)
        {
            return (width * pixelFormat.BitsPerPixel + 7) / 8;
        }

        public byte[] CombineImages(IList<Channel> channels, PixelFormat pixelFormat, int width, int height, short bitDepth)
        {
            int bytes = bitDepth / 8;
            bool isCmyk = ColorMode == ColorMode.Cmyk;
            byte[] c0 = GetData(channels, 0);
            byte[] c1 = GetData(channels, 1);
            byte[] c2 = GetData(channels, 2);
            byte[] c3 = GetData(channels, 3);
            byte[] alpha = GetData(channels, -1);
            byte[] pixels = new byte[GetStrideForPixelFormat(width, pixelFormat) * height];

            for (int i = 0; i < width * height; i++)
            {
                int index = i * bytes;
                double r = Sample(c0, index, bytes);
                double g = Sample(c1, index, bytes);
                double b = Sample(c2, index, bytes);
                // With CMYK stored inverted, channels 0 to 2 times K give the colour directly.
                // Example: no cyan (1.0) and half black (0.5) give red 0.5, rounded to 128.
                if (isCmyk)
                {
                    double k = Sample(c3, index, bytes);
                    r *= k;
                    g *= k;
                    b *= k;
                }

                pixels[i * 4] = ToByte(b);
                pixels[i * 4 + 1] = ToByte(g);
                pixels[i * 4 + 2] = ToByte(r);
                // Without a transparency channel every pixel is opaque.
                pixels[i * 4 + 3] = alpha == null ? (byte)255 : ToByte(Sample(alpha, index, bytes));
            }

            return pixels;
        }

        private static byte[] GetData(IList<Channel> channels, int channelId)
        {
            return channels.FirstOrDefault(c => c.ChannelId == channelId)?.ChannelImage?.Data;
        }

        /// <summary>
        /// A missing channel, or one too short for this pixel, reads as 0 instead of failing.
        /// </summary>
        private static double Sample(byte[] data, int index, int bytes)
        {
            return data != null && index + bytes <= data.Length ? MaskApplicator.GetSample(data, index, bytes) : 0;
        }

        private static byte ToByte(double value)
        {
            return (byte)System.Math.Round(value * 255);
        }
    }
}
