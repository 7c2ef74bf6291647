/*
 * Produces the image of one layer: it picks a combiner for the file's colour mode and depth, has
 * each channel read from the stream, folds the layer mask into the transparency channel, combines
 * the rest into Bgra32 pixels and wraps them in a frozen bitmap. The order matters, since the mask
 * is applied in place to the transparency data before the combiner reads it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Jaldanex.Guide.Studio.Photoshop.Readers;

namespace Jaldanex.Guide.Studio.Photoshop.Imaging
{
    /// <summary>
    /// Decodes a layer's channels, applies its layer mask to its transparency and combines the
    /// colour channels into a BGRA image. A layer with no area has no image (null).
    /// </summary>
    [Export(typeof(ILayerImageCreator))]
    internal class LayerImageCreator : ILayerImageCreator
    {
        private const short TRANSPARENCY_ID = -1;
        private const short LAYER_MASK_ID = -2;

        private readonly IPsdChannelImageDataReader _channelReader;
        private readonly IEnumerable<IChannelImageCombiner> _combiners;
        private readonly IMaskApplicator _maskApplicator;
        private readonly IBitmapSourceCreator _bitmapSourceCreator;

        [ImportingConstructor]
        public LayerImageCreator(IPsdChannelImageDataReader channelReader,
            [ImportMany] IEnumerable<IChannelImageCombiner> combiners,
            IMaskApplicator maskApplicator, IBitmapSourceCreator bitmapSourceCreator)
        {
            _channelReader = channelReader;
            _combiners = combiners;
            _maskApplicator = maskApplicator;
            _bitmapSourceCreator = bitmapSourceCreator;
        }

        public BitmapSource CreateImage(Stream stream, PsdLayer psdLayer, ColorMode colorMode, short bitDepth)
        {
            int width = psdLayer.Rectangle.Width;
            int height = psdLayer.Rectangle.Height;
            // Checked before anything else, so a layer with no area needs no combiner and no
            // stream access.
            if (width <= 0 || height <= 0)
            {
                return null;
            }

            // The first matching combiner wins; an unsupported mode or depth throws before any
            // channel is read.
            IChannelImageCombiner combiner = _combiners.FirstOrDefault(c => c.CanHandle(colorMode, bitDepth));
            if (combiner == null)
            {
                throw new NotSupportedException($"Color mode {colorMode} with {bitDepth} bits per channel is not supported.");
            }

            foreach (Channel channel in psdLayer.Channels)
            {
                _channelReader.Read(stream, psdLayer, channel);
            }

            Channel mask = psdLayer.Channels.FirstOrDefault(c => c.ChannelId == LAYER_MASK_ID);
            Channel transparency = psdLayer.Channels.FirstOrDefault(c => c.ChannelId == TRANSPARENCY_ID);
            // The mask is applied only when the layer has both a layer mask channel and a
            // transparency channel.
            if (mask != null && transparency != null)
            {
                _maskApplicator.ApplyMask(psdLayer, mask, transparency);
            }

            PixelFormat pixelFormat = PixelFormats.Bgra32;
            // Keeps the colour channels and transparency (id -1) and drops the mask channels (-2,
            // -3).
            IList<Channel> imageChannels = psdLayer.Channels.Where(c => c.ChannelId >= TRANSPARENCY_ID).ToList();
            byte[] pixels = combiner.CombineImages(imageChannels, pixelFormat, width, height, bitDepth);
            int stride = combiner.GetStrideForPixelFormat(width, pixelFormat);

            return _bitmapSourceCreator.CreateBitmap(width, height, pixelFormat, pixels, stride);
        }
    }
}
