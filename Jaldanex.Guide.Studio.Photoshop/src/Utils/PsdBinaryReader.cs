/*
 * Reads big-endian integers, doubles, Latin-1 strings, padded Pascal strings and UTF-16 strings
 * from a seekable stream by wrapping a BinaryReader. Multi-byte numbers go through ReadBigEndian,
 * which reverses the bytes on little-endian hosts before BitConverter decodes them. SkipPadding
 * seeks forward so that a field's length, measured from the given start, becomes a multiple of the
 * pad size. An extension method reads a rectangle stored as four 32-bit edges.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;

namespace Jaldanex.Guide.Studio.Photoshop.Utils
{
    /// <summary>
    /// Reads the big-endian values of a .psd file from a stream; disposing it leaves the stream open.
    /// </summary>
    internal class PsdBinaryReader : IPsdBinaryReader
    {
        /// <summary>
        /// In Latin-1 each byte maps to exactly one character, so ReadString(n) consumes n bytes
        /// and returns n characters.
        /// </summary>
        private static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");

        private readonly BinaryReader _reader;

        public PsdBinaryReader(Stream stream)
        {
            // The final true makes the BinaryReader leave the stream open when it is disposed.
            _reader = new BinaryReader(stream, Latin1, true);
        }

        public Stream BaseStream
        {
            get { return _reader.BaseStream; }
        }

        public byte ReadByte()
        {
            return _reader.ReadByte();
        }

        public byte[] ReadBytes(int count)
        {
            byte[] bytes = _reader.ReadBytes(count);
            if (bytes.Length < count)
            {
                // A short read throws here instead of returning a truncated array, so every
                // fixed-size read below either gets all its bytes or fails.
                throw new EndOfStreamException();
            }
            return bytes;
        }

        public short ReadInt16()
        {
            return BitConverter.ToInt16(ReadBigEndian(2), 0);
        }

        public int ReadInt32()
        {
            return BitConverter.ToInt32(ReadBigEndian(4), 0);
        }

        public double ReadDouble()
        {
            return BitConverter.ToDouble(ReadBigEndian(8), 0);
        }

        public long ReadLong()
        {
            return BitConverter.ToInt64(ReadBigEndian(8), 0);
        }

        public string ReadString(int length)
        {
            return Latin1.GetString(ReadBytes(length));
        }

        /// <summary>
        /// A length byte and that many characters, padded so that the whole is a multiple of padMultiple.
        /// </summary>
        public string ReadPascalString(int padMultiple)
        {
            long startPosition = BaseStream.Position;
            // The length byte is counted in the padding. With padMultiple 2, length 3 takes 4
            // bytes and needs no skip, while length 4 takes 5 bytes and one byte is skipped.
            string value = ReadString(ReadByte());
            SkipPadding(startPosition, padMultiple);
            return value;
        }

        /// <summary>
        /// A count of UTF-16 code units, then the big-endian code units.
        /// </summary>
        public string ReadUnicode()
        {
            int length = ReadInt32();
            // checked turns a count too large to double into an OverflowException rather than a
            // wrapped byte count.
            return Encoding.BigEndianUnicode.GetString(ReadBytes(checked(length * 2)));
        }

        public void SkipPadding(long startPosition, int padMultiple)
        {
            // A padMultiple of 0 throws DivideByZeroException here, and the Seek needs a stream
            // that supports seeking.
            long remainder = (BaseStream.Position - startPosition) % padMultiple;
            if (remainder != 0)
            {
                BaseStream.Seek(padMultiple - remainder, SeekOrigin.Current);
            }
        }

        public void Dispose()
        {
            _reader.Dispose();
        }

        private byte[] ReadBigEndian(int count)
        {
            byte[] bytes = ReadBytes(count);
            // For example, the file bytes 00 00 01 02 are reversed to 02 01 00 00 on a
            // little-endian host, and ToInt32 then gives 258.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return bytes;
        }
    }

    internal static class PsdBinaryReaderExtensions
    {
        /// <summary>
        /// A rectangle as top, left, bottom, right.
        /// </summary>
        public static Rectangle ReadRectangle(this IPsdBinaryReader reader)
        {
            // For example, top 10, left 20, bottom 50 and right 80 give X 20, Y 10, Width 60 and
            // Height 40.
            int top = reader.ReadInt32();
            int left = reader.ReadInt32();
            int bottom = reader.ReadInt32();
            int right = reader.ReadInt32();
            return Rectangle.FromLTRB(left, top, right, bottom);
        }
    }
}
