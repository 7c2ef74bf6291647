/*
 * Reads the merged image data section that follows the layer data and adds it as a synthetic layer
 * at index 0 of psdFile.Layers. It reads the compression type, then any RLE row lengths for all
 * channels, then records each channel's start position and skips its bytes so the next channel
 * starts correctly. Pixel bytes are not decoded here. The header must already have been read,
 * since the channel count and size come from psdFile.
 */
using System.ComponentModel.Composition;
using System.IO;
using Jaldanex.Guide.Studio.Photoshop.Utils;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    [Export(typeof(IPsdImageDataReader))]
    internal class PsdImageDataReader : IPsdImageDataReader
    {
        private readonly IRleLengthsReader _rleLengthsReader;
        private readonly IPsdImageDataChannelCreator _psdImageDataChannelCreator;

        [ImportingConstructor]
        public PsdImageDataReader(IRleLengthsReader rleLengthsReader, IPsdImageDataChannelCreator psdImageDataChannelCreator)
        {
            _rleLengthsReader = rleLengthsReader;
            _psdImageDataChannelCreator = psdImageDataChannelCreator;
        }

        public void Read(Stream stream, PsdFile psdFile, IPsdImportLogger importLogger)
        {
            // Files that end before this section yield no merged layer.
            if (stream.Position >= stream.Length)
            {
                return;
            }

            PsdBinaryReader binaryReader = new PsdBinaryReader(stream);
            CompressionType compressionType = ReadCompression(binaryReader);

            // Zip-compressed merged data is not handled, so no merged layer is added in that case.
            if (compressionType == CompressionType.Zip || compressionType == CompressionType.ZipPrediction)
            {
                return;
            }

            // The merged layer is visible only when no other layers were read, so in a file
            // without layers it stands in for them.
            PsdLayer psdLayer = new PsdLayer
            {
                ChannelsCount = psdFile.NumberOfChannels,
                Channels = new System.Collections.Generic.List<Channel>(),
                Name = "Merged_Background",
                Rectangle = System.Drawing.Rectangle.FromLTRB(0, 0, psdFile.Width, psdFile.Height),
                IsVisible = ListUtils.IsEmpty(psdFile.Layers)
            };

            CreateChannels(psdFile, binaryReader, compressionType, psdLayer);
            psdFile.Layers.Insert(0, psdLayer);
        }

        private void CreateChannels(PsdFile psdFile, IPsdBinaryReader binaryReader, CompressionType compression, PsdLayer layer)
        {
            var rleLengths = _rleLengthsReader.Read(binaryReader, psdFile, compression);

            for (int counter = 0; counter < psdFile.NumberOfChannels; counter++)
            {
                var channel = CreateChannel(psdFile, binaryReader, compression, rleLengths, counter);
                layer.Channels.Add(channel);
            }
        }

        private Channel CreateChannel(PsdFile psdFile, IPsdBinaryReader binaryReader, CompressionType compression, System.Collections.Generic.IList<RleLength> rleLengths, int counter)
        {
            long position = binaryReader.BaseStream.Position;
            var channel = _psdImageDataChannelCreator.CreateChannel(psdFile, position, compression, rleLengths, counter);
            // The creator computes ChannelDataLength, and seeking past it leaves the stream at the
            // next channel's data.
            binaryReader.BaseStream.Seek(channel.ChannelDataLength, SeekOrigin.Current);
            return channel;
        }

        private CompressionType ReadCompression(IPsdBinaryReader stream)
        {
            return (CompressionType)stream.ReadInt16();
        }
    }
}
