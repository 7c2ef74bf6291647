using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Jaldanex.Guide.Studio.Photoshop.Tests
{
    /// <summary>
    /// Writes the big-endian pieces of a .psd file for the tests.
    /// </summary>
    internal class PsdBytes
    {
        private readonly MemoryStream _stream = new MemoryStream();

        public byte[] ToArray() => _stream.ToArray();

        public PsdBytes Raw(params byte[] bytes) { _stream.Write(bytes, 0, bytes.Length); return this; }

        public PsdBytes I16(int value) => Raw((byte)(value >> 8), (byte)value);

        public PsdBytes I32(int value) => Raw((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);

        public PsdBytes F64(double value) { var b = BitConverter.GetBytes(value); Array.Reverse(b); return Raw(b); }

        public PsdBytes Ascii(string text) => Raw(Encoding.Latin1.GetBytes(text));

        public PsdBytes Unicode(string text) => I32(text.Length).Raw(Encoding.BigEndianUnicode.GetBytes(text));

        /// <summary>A block preceded by its int32 length.</summary>
        public PsdBytes Block(byte[] data) => I32(data.Length).Raw(data);

        /// <summary>An additional layer info block: 8BIM, key, length, data.</summary>
        public PsdBytes Info(string key, byte[] data) => Ascii("8BIM").Ascii(key).Block(data);

        /// <summary>A layer record with no mask and no blending ranges; channels as (id, data length).</summary>
        public PsdBytes Layer(int top, int left, int bottom, int right, string name, byte flags, byte[] extra, params (short Id, int Length)[] channels)
        {
            I32(top).I32(left).I32(bottom).I32(right).I16(channels.Length);
            foreach (var channel in channels)
            {
                I16(channel.Id).I32(channel.Length);
            }
            var nameBytes = new PsdBytes().Raw((byte)name.Length).Ascii(name);
            while (nameBytes._stream.Length % 4 != 0) nameBytes.Raw(0);
            var extraData = new PsdBytes().I32(0).I32(0).Raw(nameBytes.ToArray()).Raw(extra).ToArray();
            return Ascii("8BIM").Ascii("norm").Raw(200, 0, flags, 0).Block(extraData);
        }

        /// <summary>A whole file: header, empty colour mode data and image resources, then the sections given.</summary>
        public static byte[] File(short channels, int width, int height, short depth, ColorMode mode, byte[] layerAndMask, byte[] imageData)
        {
            return new PsdBytes().Ascii("8BPS").I16(1).Raw(0, 0, 0, 0, 0, 0).I16(channels).I32(height).I32(width)
                .I16(depth).I16((short)mode).I32(0).I32(0).Block(layerAndMask).Raw(imageData).ToArray();
        }

        /// <summary>zlib data: a two-byte header, the deflated bytes and a checksum placeholder.</summary>
        public static byte[] Zip(byte[] data)
        {
            var output = new MemoryStream();
            output.Write(new byte[] { 0x78, 0x9C }, 0, 2);
            using (var deflate = new DeflateStream(output, CompressionMode.Compress, true))
            {
                deflate.Write(data, 0, data.Length);
            }
            output.Write(new byte[4], 0, 4);
            return output.ToArray();
        }
    }
}
