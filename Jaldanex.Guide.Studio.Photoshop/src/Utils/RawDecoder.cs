/*
 * Handles uncompressed channel data. It swaps byte order for values wider than one byte, then
 * trims the buffer to the channel rectangle's size. It accepts raw data at any bit depth.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;

namespace Jaldanex.Guide.Studio.Photoshop.Utils
{
    [Export(typeof(IDecoder))]
    internal class RawDecoder : IDecoder
    {
        public byte[] Decode(byte[] data, int lines, Channel channel)
        {
            // The whole input buffer is swapped, including any bytes past the rectangle size that
            // are dropped below.
            EndiannessChanger.ChangeEndianness(data, BitDepthConverter.GetBytesPerValue(channel));

            int dataLength = GetLengthFromLayerRectangle(channel);

            // Keeps width * height * bytes per value bytes. For example, 10 by 4 at two bytes per
            // value keeps 80. A shorter input returns only what is there, and checked makes an
            // overflowing size throw.
            return data.Take(dataLength).ToArray();
        }

        public bool CanDecode(CompressionType imageDataCompression, short bitDepth)
        {
            return imageDataCompression.Equals(CompressionType.RawData);
        }

        private static int GetLengthFromLayerRectangle(Channel channel)
        {
            Rectangle rect = channel.Rectangle;

            int dataLength = checked(rect.Width * rect.Height * BitDepthConverter.GetBytesPerValue(channel));
            return dataLength;
        }
    }
}
