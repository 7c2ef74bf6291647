/*
 * Loads one channel's compressed pixel bytes from the stream and decodes them with the first
 * imported decoder that accepts the channel's compression and bit depth. It relies on
 * ChannelDataLength and ImageData.StartPosition having been set beforehand, and it stores the
 * result in channel.ChannelImage.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    [Export(typeof(IPsdChannelImageDataReader))]
    internal class PsdChannelImageDataReader : IPsdChannelImageDataReader
    {
        private readonly IEnumerable<IDecoder> _decoders;

        [ImportingConstructor]
        public PsdChannelImageDataReader([ImportMany] IEnumerable<IDecoder> decoders)
        {
            _decoders = decoders;
        }

        public void Read(Stream stream, PsdLayer layer, Channel channel)
        {
            // A zero-length channel gets an EmptyChannelImage without touching the stream.
            if (channel.ChannelDataLength == 0)
            {
                channel.ChannelImage = new EmptyChannelImage();
                return;
            }

            long startPosition = channel.ImageData.StartPosition;

            // Rejects lengths that would read past the stream. With a stream of 100 bytes and a
            // start of 90, a length of 20 exceeds the 10 bytes left and throws.
            if (channel.ChannelDataLength < 0 || startPosition < 0 || startPosition > stream.Length || channel.ChannelDataLength > stream.Length - startPosition)
            {
                throw new InvalidDataException("Channel data length is outside the bounds of the stream.");
            }

            PsdBinaryReader binaryReader = new PsdBinaryReader(stream);
            stream.Seek(startPosition, SeekOrigin.Begin);
            ChannelImage channelImage = new ChannelImage();
            IDecoder decoder = GetDecoder(channel.ImageData.Compression, channel.BitDepth);
            byte[] compressedData = binaryReader.ReadBytes(channel.ChannelDataLength);
            channelImage.Data = decoder.Decode(compressedData, channel.Rectangle.Height, channel);
            channel.ChannelImage = channelImage;
        }

        private IDecoder GetDecoder(CompressionType compressionType, short bitDepth)
        {
            IDecoder decoder = _decoders.FirstOrDefault(d => d.CanDecode(compressionType, bitDepth));

            if (decoder == null)
            {
                // Without a matching decoder the read fails here and channel.ChannelImage is left
                // unchanged.
                throw new System.NotSupportedException($"Compression type is not supported");
            }

            return decoder;
        }
    }
}
