/*
 * Reads one PSD layer record and appends the resulting PsdLayer to the file. Read consumes the
 * fixed fields in stream order, then the layer mask block, the blending range block and the name.
 * It then hands the remaining extra data to the additional layer info reader until the record's
 * declared end is reached. Channel rectangles and bit depths are filled in after parsing, so mask
 * channels carry their mask bounds instead of the layer bounds. Any failure is rethrown as
 * InvalidLayerRecordException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.IO;
using System.Linq;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    [Export(typeof(IPsdLayerRecordReader))]
    internal class PsdLayerRecordReader : IPsdLayerRecordReader
    {
        /// <summary>
        /// Expected value of the four-byte blend mode signature; anything else aborts the record.
        /// </summary>
        private const string BIM_SIGNATURE = "8BIM";
        /// <summary>
        /// Channel IDs that mark the layer mask and user mask channels, matched in
        /// SetMaskRectangle.
        /// </summary>
        private const int LAYER_MASK_ID = -2;
        private const int USER_MASK_ID = -3;

        private readonly IAdditionalLayerInfoReader _additionalLayerInfoReader;

        [ImportingConstructor]
        public PsdLayerRecordReader(IAdditionalLayerInfoReader additionalLayerInfoReader)
        {
            _additionalLayerInfoReader = additionalLayerInfoReader;
        }


        public void Read(Stream stream, PsdFile psdFile, IPsdImportLogger importLogger)
        {
            // The reader wraps the caller's stream, so every read advances the shared position
            // that later seeks and the end-of-record check rely on.
            PsdBinaryReader binaryReader = new PsdBinaryReader(stream);

            try
            {
                Rectangle rectangle = binaryReader.ReadRectangle();
                short channelsCount = ReadNumberOfChannels(binaryReader);
                List<Channel> channels = ReadChannels(channelsCount, binaryReader);
                // Throws on a signature other than 8BIM; the signature itself is not kept.
                ReadBlendModeSignature(binaryReader);
                string blendModeKey = ReadBlendModeKey(binaryReader);
                byte opacity = ReadOpacity(binaryReader);
                byte clipping = ReadClipping(binaryReader);
                byte flag = ReadFlag(binaryReader);
                // One filler byte sits between the flag and the extra data length.
                SkipFiller(stream);
                int extraDataLength = ReadExtraDataLength(binaryReader);

                // Position just after the extra data length field; the mask, blending ranges, name
                // and additional info span extraDataLength bytes from here.
                long lengthBeforeReadingMask = stream.Position;
                ILayerMaskData layerMaskData = ReadLayerMaskData(binaryReader);
                LayerBlendingRangeData layerBlendingRangeData =
                    ReadLayerBlendingRangeData(binaryReader);

                string layerName = ReadLayerName(binaryReader);

                // Runs after the mask data is read, because the mask channels take their
                // rectangles from it.
                SetChannelsRectangle(channels, layerMaskData, rectangle);
                SetChannelsBitDepth(channels, psdFile.Depth);

                PsdLayer psdLayer = new PsdLayer
                {
                    Rectangle = rectangle,
                    ChannelsCount = channelsCount,
                    Channels = channels,
                    BlendModeKey = blendModeKey,
                    Opacity = opacity,
                    Clipping = clipping,
                    Flag = flag,
                    ExtraDataLength = extraDataLength,
                    LayerMaskData = layerMaskData,
                    LayerBlendingRangeData = layerBlendingRangeData,
                    Name = layerName
                };

                // Absolute end of this record: for example, a position of 500 and an extra data
                // length of 120 give 620.
                long totalSizeOfLayerData = lengthBeforeReadingMask + extraDataLength;
                // Each call must advance the stream or the loop would not end; it stops once the
                // position reaches or passes the record end.
                while (stream.Position < totalSizeOfLayerData)
                {
                    _additionalLayerInfoReader.ReadAdditionalLayerInfo(binaryReader, psdFile, psdLayer, importLogger);
                }
                psdLayer.PositionOfChannelData = totalSizeOfLayerData;

                psdFile.Layers.Add(psdLayer);
            }
            catch (Exception e)
            {
                // Every exception, including the signature check's own
                // InvalidLayerRecordException, is wrapped, so callers see one exception type with
                // the cause as its inner exception.
                throw new InvalidLayerRecordException("Error during reading from stream.", e);
            }
        }

        private void SetChannelsRectangle(List<Channel> channels,
            ILayerMaskData layerMaskData, Rectangle layerRectangle)
        {
            // Every channel first gets the layer bounds, and the mask setters below then overwrite
            // the two mask channels, so this order matters.
            foreach (Channel channel in channels)
                channel.Rectangle = layerRectangle;

            SetLayerMaskRectangle(channels, layerMaskData);
            SetUserMaskRectangle(channels, layerMaskData);
        }

        private void SetChannelsBitDepth(IEnumerable<Channel> channels, short bitDepth)
        {
            foreach (Channel channel in channels)
                channel.BitDepth = bitDepth;
        }

        private static void SetUserMaskRectangle(List<Channel> channels, ILayerMaskData layerMaskData)
        {
            // Null when ReadUserMask found a section size other than 36, so the user mask channel
            // keeps the layer rectangle.
            MaskInfo userMask = layerMaskData.UserMask;

            if (userMask != null)
                SetMaskRectangle(channels, userMask, USER_MASK_ID);
        }

        private static void SetLayerMaskRectangle(List<Channel> channels, ILayerMaskData layerMaskData)
        {
            MaskInfo layerMask = layerMaskData.LayerMask;

            if (layerMask != null)
                SetMaskRectangle(channels, layerMask, LAYER_MASK_ID);
        }

        private static void SetMaskRectangle(List<Channel> channels, MaskInfo maskInfo, int channelId)
        {
            // SingleOrDefault returns null when no channel has the ID, so the mask is ignored, and
            // throws if two channels share it, which Read wraps as InvalidLayerRecordException.
            Channel channel = channels.SingleOrDefault(c => c.ChannelId == channelId);

            if (channel != null)
                channel.Rectangle = maskInfo.Rectangle;
        }

        private List<Channel> ReadChannels(short channelsCount, IPsdBinaryReader binaryReader)
        {
            List<Channel> channels = new List<Channel>();

            // A count of zero or less yields an empty list.
            for (int i = 0; i < channelsCount; ++i)
                channels.Add(ReadChannel(binaryReader));

            return channels;
        }

        private string ReadLayerName(IPsdBinaryReader binaryReader)
        {
            return binaryReader.ReadPascalString(4);
        }

        private LayerBlendingRangeData ReadLayerBlendingRangeData(IPsdBinaryReader binaryReader)
        {
            Stream baseStream = binaryReader.BaseStream;
            // The start is taken before the size field, so BeginPosition points at the length
            // prefix while Size counts only the bytes after it.
            long startPosition = baseStream.Position;

            int sizeOfData = ReadSizeOfData(binaryReader);

            // The blending ranges are not parsed; the stream just moves past them to the layer
            // name.
            baseStream.Seek(sizeOfData, SeekOrigin.Current);

            return new LayerBlendingRangeData
            {
                BeginPosition = startPosition,
                Size = sizeOfData
            };
        }

        private ILayerMaskData ReadLayerMaskData(IPsdBinaryReader binaryReader)
        {
            Stream stream = binaryReader.BaseStream;

            int sizeOfData = ReadSizeOfData(binaryReader);

            // A zero size means no mask data, and only the four-byte size has been consumed.
            if (sizeOfData == 0)
                return new EmptyLayerMaskData();

            // Position after the size field; the section ends sizeOfData bytes later.
            long startPosition = stream.Position;

            LayerMaskData layerMaskData = new LayerMaskData();

            MaskInfo layerMask = ReadLayerMaskInfo(binaryReader);
            layerMaskData.LayerMask = layerMask;

            // Only a 36-byte section carries a user mask after the layer mask; other sizes leave
            // it null.
            MaskInfo userMask = ReadUserMask(binaryReader, sizeOfData);
            layerMaskData.UserMask = userMask;

            // Seeks to the absolute section end and skips anything not read: a section starting at
            // 1000 with size 20 leaves the stream at 1020, however much was read.
            SkipLayerMaskSection(stream, startPosition + sizeOfData);

            return layerMaskData;
        }

        private MaskInfo ReadUserMask(IPsdBinaryReader binaryReader, int sizeOfData)
        {
            if (sizeOfData != 36)
                return null;

            return ReadUserMaskInfo(binaryReader);
        }

        /// <summary>
        /// The fields here come in the order flag, default color, rectangle, the reverse of
        /// ReadLayerMaskInfo.
        /// </summary>
        private MaskInfo ReadUserMaskInfo(IPsdBinaryReader binaryReader)
        {
            byte flag = ReadFlag(binaryReader);
            byte defaultColor = ReadDefaultColor(binaryReader);
            Rectangle rectangle = binaryReader.ReadRectangle();

            MaskInfo maskInfo = new MaskInfo
            {
                Flag = flag,
                DefaultColor = defaultColor,
                Rectangle = rectangle
            };

            return maskInfo;
        }

        private MaskInfo ReadLayerMaskInfo(IPsdBinaryReader binaryReader)
        {
            Rectangle rectangle = binaryReader.ReadRectangle();
            byte defaultColor = ReadDefaultColor(binaryReader);
            byte flag = ReadFlag(binaryReader);

            MaskInfo maskInfo = new MaskInfo
            {
                Rectangle = rectangle,
                DefaultColor = defaultColor,
                Flag = flag
            };

            return maskInfo;
        }

        /// <summary>
        /// The argument is an absolute position, because the seek is from the start of the stream.
        /// </summary>
        private static void SkipLayerMaskSection(Stream stream, long sizeOfData)
        {
            stream.Seek(sizeOfData, SeekOrigin.Begin);
        }

        private byte ReadDefaultColor(IPsdBinaryReader binaryReader)
        {
            return binaryReader.ReadByte();
        }

        private int ReadSizeOfData(IPsdBinaryReader binaryReader)
        {
            return binaryReader.ReadInt32();
        }

        private int ReadExtraDataLength(IPsdBinaryReader binaryReader)
        {
            return binaryReader.ReadInt32();
        }

        private void SkipFiller(Stream stream)
        {
            stream.Seek(1, SeekOrigin.Current);
        }

        private byte ReadFlag(IPsdBinaryReader binaryReader)
        {
            return binaryReader.ReadByte();
        }

        private byte ReadClipping(IPsdBinaryReader binaryReader)
        {
            return binaryReader.ReadByte();
        }

        private byte ReadOpacity(IPsdBinaryReader binaryReader)
        {
            return binaryReader.ReadByte();
        }

        private string ReadBlendModeKey(IPsdBinaryReader binaryReader)
        {
            // The blend mode key is kept as its four-character string without validation.
            return binaryReader.ReadString(4);
        }

        private string ReadBlendModeSignature(IPsdBinaryReader binaryReader)
        {
            string signature = binaryReader.ReadString(4);

            if (!IsSignatureValid(signature))
                throw new InvalidLayerRecordException("Wrong blend mode signature.", null);

            return signature;
        }

        private bool IsSignatureValid(string signature)
        {
            return signature.Equals(BIM_SIGNATURE);
        }

        private Channel ReadChannel(IPsdBinaryReader binaryReader)
        {
            short channelId = ReadChannelId(binaryReader);
            int channelDataLength = ReadChannelDataLength(binaryReader);

            return new Channel
            {
                ChannelId = channelId,
                ChannelDataLength = channelDataLength
            };
        }

        private int ReadChannelDataLength(IPsdBinaryReader binaryReader)
        {
            return binaryReader.ReadInt32();
        }

        private short ReadChannelId(IPsdBinaryReader binaryReader)
        {
            return binaryReader.ReadInt16();
        }

        private short ReadNumberOfChannels(IPsdBinaryReader binaryReader)
        {
            return binaryReader.ReadInt16();
        }
    }
}
