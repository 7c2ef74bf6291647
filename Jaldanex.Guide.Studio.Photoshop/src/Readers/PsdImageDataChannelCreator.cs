/*
 * Builds a Channel that describes one channel of the document's merged image data. It covers the
 * whole document rectangle, starts at a given stream position and uses a given compression type.
 * The channel id comes from the colour mode's alpha position, and the byte length comes either
 * from RLE line lengths or from rows times bytes per row.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    [Export(typeof(IPsdImageDataChannelCreator))]
    internal class PsdImageDataChannelCreator : IPsdImageDataChannelCreator
    {
        public Channel CreateChannel(PsdFile psdFile, long startPosition, CompressionType compressionType, IList<RleLength> rleLengths, int index)
        {
            var imageData = new ChannelImageData
            {
                Compression = compressionType,
                StartPosition = startPosition,
            };

            // The rectangle always spans the full document from (0, 0), because this channel
            // describes image data for the whole file, not for one layer.
            var rect = Rectangle.FromLTRB(0, 0, psdFile.Width, psdFile.Height);

            var channel = new Channel
            {
                BitDepth = psdFile.Depth,
                ChannelId = CreateChannelId(psdFile, index),
                ImageData = imageData,
                Rectangle = rect
            };

            // Set after the channel is built, because the uncompressed length uses bytes per row
            // taken from the channel's own depth and rectangle.
            channel.ChannelDataLength = GetChannelDataLength(psdFile, compressionType, index, rleLengths, channel);

            return channel;
        }

        private short CreateChannelId(PsdFile psdFile, int index)
        {
            // The index that matches the alpha position becomes -1 and every other index is kept.
            // In RGB, index 3 gives -1 and index 2 stays 2. In CMYK, index 4 gives -1.
            return (short)(index == GetAlphaChannelIdFromColorMode(psdFile.ColorMode) ? -1 : index);
        }

        private int GetAlphaChannelIdFromColorMode(ColorMode colorMode)
        {
            switch (colorMode)
            {
                case ColorMode.Rgb:
                    return 3;
                case ColorMode.Cmyk:
                    return 4;
                default:
                    // Colour modes other than RGB and CMYK throw here, so CreateChannel fails for
                    // them even for non-alpha indexes.
                    throw new System.NotSupportedException();
            }
        }

        private static int GetChannelDataLength(PsdFile psdFile, CompressionType compression, int counter, IList<RleLength> rleLengths, Channel channel)
        {
            if (compression != CompressionType.Rle)
            {
                return psdFile.Height * BitDepthConverter.GetBytesPerRow(channel);
            }
            // For RLE the length is the sum of the line lengths recorded for this channel index,
            // so rleLengths must hold one entry per channel, in channel order.
            return rleLengths[counter].Length;
        }

    }
}
