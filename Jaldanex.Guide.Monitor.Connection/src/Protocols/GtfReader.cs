/*
 * Parses GTF data from a stream in the order GtfWriter wrote it. Raw reads go straight to
 * BinaryReader. Each Tf read first takes a uint32 byte count, pulls exactly that many bytes, then
 * decodes them from a private in-memory reader.
 */
using System.IO;
using System.Text;
using System.Windows.Media;

namespace Jaldanex.Guide.Monitor.Connection.Protocols
{
    /// <summary>
    ///     Reads what <see cref="GtfWriter" /> writes. A Tf property is read whole by its byte count,
    ///     so a value of the wrong size throws without leaving the stream out of step.
    ///     Leaves the stream open when disposed.
    /// </summary>
    internal class GtfReader : IGtfReader
    {
        private readonly BinaryReader _reader;

        public GtfReader(Stream stream)
        {
            _reader = new BinaryReader(stream, Encoding.UTF8, true);
        }

        public bool ReadRawBoolean() => _reader.ReadBoolean();

        public byte ReadRawByte() => _reader.ReadByte();

        public sbyte ReadRawSByte() => _reader.ReadSByte();

        public short ReadRawInt16() => _reader.ReadInt16();

        public ushort ReadRawUInt16() => _reader.ReadUInt16();

        public int ReadRawInt32() => _reader.ReadInt32();

        public uint ReadRawUInt32() => _reader.ReadUInt32();

        public long ReadRawInt64() => _reader.ReadInt64();

        public ulong ReadRawUInt64() => _reader.ReadUInt64();

        public byte[] ReadRawBytes(int count)
        {
            var bytes = _reader.ReadBytes(count);
            // BinaryReader.ReadBytes returns a shorter array at the end of the stream instead of
            // throwing, so a short read becomes an EndOfStreamException here.
            if (bytes.Length < count)
            {
                throw new EndOfStreamException();
            }

            return bytes;
        }

        public double ReadRawDouble() => _reader.ReadDouble();

        public float ReadRawSingle() => _reader.ReadSingle();

        public bool ReadTfBoolean() => ReadTfProperty(1).ReadBoolean();

        public int ReadTfInt32() => ReadTfProperty(4).ReadInt32();

        public uint ReadTfUInt32() => ReadTfProperty(4).ReadUInt32();

        public float ReadTfSingle() => ReadTfProperty(4).ReadSingle();

        public double ReadTfDouble() => ReadTfProperty(8).ReadDouble();

        public string ReadTfString()
        {
            var bytes = ReadRawTfProperty();
            if (bytes.Length == 0)
            {
                throw new InvalidDataException();
            }

            // The last byte is the null terminator GtfWriter appends, so it is left out: bytes 61
            // 62 00 give "ab". An empty property has no terminator and is rejected above.
            return Encoding.UTF8.GetString(bytes, 0, bytes.Length - 1);
        }

        public Color ReadTfColor()
        {
            var argb = ReadTfProperty(4).ReadUInt32();
            // The top byte is alpha, then red, green and blue: 0xFF102030 gives A=255, R=16, G=32,
            // B=48.
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        public byte[] ReadRawTfProperty()
        {
            var size = ReadRawUInt32();
            // A count above int.MaxValue cannot be passed to ReadBytes, so it is rejected as
            // malformed before any payload is read.
            if (size > int.MaxValue)
            {
                throw new InvalidDataException();
            }

            return ReadRawBytes((int)size);
        }

        private BinaryReader ReadTfProperty(int size)
        {
            var bytes = ReadRawTfProperty();
            // Example: ReadTfInt32 on 04 00 00 00 05 00 00 00 yields 5, while a count of 8 there
            // throws InvalidDataException.
            if (bytes.Length != size)
            {
                throw new InvalidDataException();
            }

            return new BinaryReader(new MemoryStream(bytes));
        }

        public void Dispose()
        {
            _reader.Dispose();
        }
    }
}
