using System;
using System.ComponentModel.Composition;
using System.IO;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    [Export(typeof(IPsdLayerInfoReader))]
    internal class PsdLayerInfoReader : IPsdLayerInfoReader
    {
        private const string BIM_SIGNATURE = "8BIM";
        private const int ADDITIONAL_INFO_HEADER_LENGTH = 12;

        private readonly IPsdLayerRecordReader _layerRecordReader;
        private readonly IAdditionalLayerInfoReader _additionalLayerInfoReader;

        [ImportingConstructor]
        public PsdLayerInfoReader(IPsdLayerRecordReader layerRecordReader, IAdditionalLayerInfoReader additionalLayerInfoReader)
        {
            _layerRecordReader = layerRecordReader;
            _additionalLayerInfoReader = additionalLayerInfoReader;
        }

        public void Read(Stream stream, PsdFile psdFile, IPsdImportLogger importLogger)
        {
            PsdBinaryReader binaryReader = new PsdBinaryReader(stream);

            try
            {
                int layerAndMaskSectionLength = ReadLayerAndMaskSectionLength(binaryReader);
                long endPosition = stream.Position + layerAndMaskSectionLength;
                ReadLayerInfoSection(stream, psdFile, importLogger, binaryReader);

                if (stream.Position < endPosition)
                {
                    SkipGlobalLayerMaskInfo(binaryReader);
                }

                ReadAdditionalLayerInformation(stream, psdFile, importLogger, endPosition, binaryReader);

                stream.Seek(endPosition, SeekOrigin.Begin);
            }
            catch (Exception e)
            {
                throw new InvalidLayerInfoException("Error during reading from stream.", e);
            }
        }

        private void ReadAdditionalLayerInformation(Stream stream, PsdFile psdFile, IPsdImportLogger importLogger, long endPosition, PsdBinaryReader binaryReader)
        {
            // The section may end in zero filler bytes: stop where no whole block with its signature is left.
            while (endPosition - stream.Position >= ADDITIONAL_INFO_HEADER_LENGTH && IsAdditionalInfoNext(binaryReader))
            {
                _additionalLayerInfoReader.ReadAdditionalLayerInfoWithPadding(binaryReader, psdFile, null, importLogger);
            }
        }

        private bool IsAdditionalInfoNext(IPsdBinaryReader binaryReader)
        {
            string signature = binaryReader.ReadString(4);
            binaryReader.BaseStream.Seek(-4, SeekOrigin.Current);
            return signature.Equals(BIM_SIGNATURE) || signature.Equals("8B64");
        }

        public void ReadLayerInformation(Stream stream, PsdFile psdFile, IPsdImportLogger importLogger, IPsdBinaryReader binaryReader)
        {
            // This may be a negative value if there are transparency data (alpha channels) in image.
            // Take absolute value if negative.
            short numberOfLayers = Math.Abs(binaryReader.ReadInt16());
            ReadLayers(stream, psdFile, importLogger, numberOfLayers);
            ReadChannelInfo(psdFile, binaryReader);
        }

        private void ReadLayerInfoSection(Stream stream, PsdFile psdFile, IPsdImportLogger importLogger, PsdBinaryReader binaryReader)
        {
            int layerInfoSectionLength = ReadLayerInfoSectionLength(binaryReader);
            long position = binaryReader.BaseStream.Position;

            if (layerInfoSectionLength > 0)
            {
                ReadLayerInformation(stream, psdFile, importLogger, binaryReader);
            }

            // If the .PSD file contains more than 2 GB of channel data (i.e., longer than 16 bits),
            // this length must be ignored, and the reader must instead read the length from the corresponding layer record.
            // Since there are other flags to use alhternative lengths, always position by the value, for safety.
            // The value could also be negative if the image was created by Photoshop 3.0.4 or older.
            binaryReader.BaseStream.Seek(position + layerInfoSectionLength, SeekOrigin.Begin);
        }

        private void SkipGlobalLayerMaskInfo(IPsdBinaryReader binaryReader)
        {
            int length = binaryReader.ReadInt32();
            binaryReader.BaseStream.Seek(length, SeekOrigin.Current);
        }

        private void ReadChannelInfo(PsdFile psdFile, IPsdBinaryReader binaryReader)
        {
            foreach (PsdLayer psdLayer in psdFile.Layers)
            {
                ExtractChannelInfo(binaryReader, psdLayer);
            }
        }

        private void ReadLayers(Stream stream, PsdFile psdFile, IPsdImportLogger importLogger, short numberOfLayers)
        {
            for (int i = 0; i < numberOfLayers; i++)
            {
                _layerRecordReader.Read(stream, psdFile, importLogger);
            }
        }

        private void ExtractChannelInfo(IPsdBinaryReader binaryReader, PsdLayer psdLayer)
        {
            foreach (Channel channel in psdLayer.Channels)
            {
                channel.ImageData = ReadChannelImageData(binaryReader, channel);
                channel.ChannelDataLength -= 2; // the compression field is read

                if (channel.ImageData.Compression == CompressionType.Rle)
                {
                    // If the compression type of channel is RLE, the line lengths are placed before the image data,
                    // but captured by the ChannelDataLength, so reduce it by the saved length.
                    int rleLineLengths = channel.Rectangle.Height * 2;

                    channel.ChannelDataLength -= rleLineLengths;
                    channel.ImageData.StartPosition += rleLineLengths;
                }
            }
        }

        private ChannelImageData ReadChannelImageData(IPsdBinaryReader binaryReader, Channel channel)
        {
            CompressionType compression = (CompressionType)binaryReader.ReadInt16();
            long startPosition = binaryReader.BaseStream.Position;
            binaryReader.BaseStream.Seek(channel.ChannelDataLength - 2, SeekOrigin.Current);

            return new ChannelImageData
            {
                Compression = compression,
                StartPosition = startPosition
            };
        }

        private int ReadLayerInfoSectionLength(IPsdBinaryReader binaryReader)
        {
            return binaryReader.ReadInt32();
        }

        private int ReadLayerAndMaskSectionLength(IPsdBinaryReader binaryReader)
        {
            return binaryReader.ReadInt32();
        }
    }
}
