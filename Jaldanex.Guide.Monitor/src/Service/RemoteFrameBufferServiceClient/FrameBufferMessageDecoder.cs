/*
 * Decodes remote frame-buffer messages read from an IGtfReader: a fixed header first, then its
 * pixel payload converted into a WPF bitmap. DecodeFrameBufferMessage must be called before
 * DecodeBitmapSource, because the bitmap size, the pixel format and the reader position all come
 * from the header just read. Source pixels are either 2-byte RGB565 or 4-byte values and are
 * rewritten into Pbgra32 byte order. DecodeWidgetInfo only advances the reader past a 10-byte
 * block. The decoder is exported through MEF as IFrameBufferMessageDecoder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Media.Imaging;
using Jaldanex.Guide.Monitor.Connection.Protocols;

namespace Jaldanex.Guide.Monitor.Service.RemoteFrameBufferServiceClient
{
    public class FrameBufferMessage
    {
        public byte MessageId { get; set; }

        public int DisplayId { get; set; }

        public int SceneId { get; set; }

        public byte PixelFormat { get; set; }

        public int X { get; set; }

        public int Y { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public byte DataTerminator { get; set; }

        public int DataSize { get; set; }
    }

    [Export(typeof (IFrameBufferMessageDecoder))]
    internal class FrameBufferMessageDecoder : IFrameBufferMessageDecoder
    {
        /// <summary>
        /// Maps each known pixel format to its bytes per source pixel, with the unknown format
        /// mapped to 0.
        /// </summary>
        private readonly Dictionary<GtfPixelFormat, int> _gtfPixelFormatToByteCountMap;

        [ImportingConstructor]
        public FrameBufferMessageDecoder()
        {
            _gtfPixelFormatToByteCountMap = CreateGtfPixelFormatToByteCountMap();
        }

        private Dictionary<GtfPixelFormat, int> CreateGtfPixelFormatToByteCountMap()
        {
            return new Dictionary<GtfPixelFormat, int>
            {
                {GtfPixelFormat.PixelFormat2ByteRgb565, 2},
                {GtfPixelFormat.PixelFormat4ByteBgra8888, 4},
                {GtfPixelFormat.PixelFormat4ByteRgba8888, 4},
                {GtfPixelFormat.PixelFormatUnknown, 0}
            };
        }

        /// <summary>
        /// Fields are read in wire order, 23 bytes in all (1+4+4+1+2+2+2+2+1+4). The four 16-bit
        /// position and size values are widened to int. DataSize is read but not used to bound the
        /// pixel loop.
        /// </summary>
        public FrameBufferMessage DecodeFrameBufferMessage(IGtfReader reader)
        {
            var frameBufferMessage = new FrameBufferMessage
            {
                MessageId = reader.ReadRawByte(),
                DisplayId = reader.ReadRawInt32(),
                SceneId = reader.ReadRawInt32(),
                PixelFormat = reader.ReadRawByte(),
                X = reader.ReadRawInt16(),
                Y = reader.ReadRawInt16(),
                Width = reader.ReadRawInt16(),
                Height = reader.ReadRawInt16(),
                DataTerminator = reader.ReadRawByte(),
                DataSize = reader.ReadRawInt32()
            };

            return frameBufferMessage;
        }

        public BitmapSource DecodeBitmapSource(IGtfReader reader, FrameBufferMessage frameBufferMessage)
        {
            var bitmap = new WriteableBitmap(
                frameBufferMessage.Width,
                frameBufferMessage.Height,
                96,
                96,
                System.Windows.Media.PixelFormats.Pbgra32,
                null);

            bitmap.Lock();

            // Pbgra32 has 32 bits per pixel, so this is 4. A 10-pixel-wide frame gives a stride of
            // 40 bytes and a buffer of Height*40.
            var bytesPerPixel = (bitmap.Format.BitsPerPixel + 7) / 8;
            var stride = frameBufferMessage.Width * bytesPerPixel;
            var buffer = new byte[frameBufferMessage.Height*stride];

            var sourceBytesPerPixel = GetBytesPerPixel(frameBufferMessage.PixelFormat);
            var i = 0;
            // Exactly Width*Height source pixels are consumed from the reader, row by row, and
            // each one produces 4 output bytes in B, G, R, A order.
            for (var j = 0; j < frameBufferMessage.Height * frameBufferMessage.Width; ++j)
            {
                // Any format not mapped to 2 bytes, including an unknown one that maps to 0, falls
                // through to the 4-byte read below.
                if (sourceBytesPerPixel == 2)
                {
                    var rgb565 = (ushort) reader.ReadRawInt16();
                    // Each channel is widened to 8 bits by shifting it left and filling the low
                    // bits with its own top bits. The maximum 5-bit value 31 becomes 248|7 = 255,
                    // and the 6-bit 63 becomes 252|3 = 255. Alpha is set to opaque.
                    var r = (rgb565 >> 11) & 0x1F;
                    var g = (rgb565 >> 5) & 0x3F;
                    var b = rgb565 & 0x1F;

                    buffer[i++] = (byte) ((b << 3) | (b >> 2));
                    buffer[i++] = (byte) ((g << 2) | (g >> 4));
                    buffer[i++] = (byte) ((r << 3) | (r >> 2));
                    buffer[i++] = 255;
                    continue;
                }

                var rgba = reader.ReadRawBytes(4);

                // Bytes 0 and 2 swap places while bytes 1 and 3 keep their positions, so R,G,B,A
                // input becomes the B,G,R,A layout that Pbgra32 expects.
                buffer[i++] = rgba[2];
                buffer[i++] = rgba[1];
                buffer[i++] = rgba[0];
                buffer[i++] = rgba[3];
            }

            bitmap.WritePixels(
                new Int32Rect(
                    0,
                    0,
                    frameBufferMessage.Width,
                    frameBufferMessage.Height),
                buffer,
                stride,
                0);

            bitmap.Unlock();

            return bitmap;
        }

        private int GetBytesPerPixel(byte gtfPixelFormat)
        {
            GtfPixelFormat enumeratedPixelFormat;
            // The byte's decimal text is parsed as a GtfPixelFormat. If the resulting value has no
            // entry in the map, TryGetValue leaves bytesPerPixel at 0.
            Enum.TryParse(gtfPixelFormat.ToString(), out enumeratedPixelFormat);
            var bytesPerPixel = 0;
            _gtfPixelFormatToByteCountMap.TryGetValue(enumeratedPixelFormat, out bytesPerPixel);
            return bytesPerPixel;
        }

        /// <summary>
        /// Reads a byte, a 32-bit value, a byte and another 32-bit value only to move the reader
        /// past them. Nothing is returned or stored.
        /// </summary>
        public void DecodeWidgetInfo(IGtfReader reader)
        {
            reader.ReadRawByte();
            reader.ReadRawUInt32();
            reader.ReadRawByte();
            reader.ReadRawUInt32();
        }
    }
}
