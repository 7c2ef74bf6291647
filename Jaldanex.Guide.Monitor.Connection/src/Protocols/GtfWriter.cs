/*
 * Encodes values for GtfReader. Plain Write calls emit BinaryWriter's fixed-size bytes. Each
 * WriteProperty call prefixes its payload with a uint32 byte count, so the reader can check and
 * consume the property as a unit.
 */
using System.IO;
using System.Text;
using System.Windows.Media;

namespace Jaldanex.Guide.Monitor.Connection.Protocols
{
    /// <summary>
    ///     Writes GTF values little-endian; a Tf property is a uint32 byte count, then its bytes
    ///     (see MessageSerializer for the whole layout). Leaves the stream open when disposed.
    /// </summary>
    internal class GtfWriter : IGtfWriter
    {
        private readonly BinaryWriter _writer;

        public GtfWriter(Stream stream)
        {
            _writer = new BinaryWriter(stream, Encoding.UTF8, true);
        }

        public void Write(bool value) => _writer.Write(value);

        public void Write(byte value) => _writer.Write(value);

        public void Write(sbyte value) => _writer.Write(value);

        public void Write(short value) => _writer.Write(value);

        public void Write(ushort value) => _writer.Write(value);

        public void Write(int value) => _writer.Write(value);

        public void Write(uint value) => _writer.Write(value);

        public void Write(long value) => _writer.Write(value);

        public void Write(ulong value) => _writer.Write(value);

        /// <summary>
        /// BinaryWriter writes the array's bytes without any length; WriteProperty(byte[]) is the
        /// overload that adds the count.
        /// </summary>
        public void Write(byte[] value) => _writer.Write(value);

        public void Write(double value) => _writer.Write(value);

        public void Write(float value) => _writer.Write(value);

        public void WriteProperty(bool value)
        {
            Write(1u);
            Write(value);
        }

        public void WriteProperty(int value)
        {
            Write(4u);
            Write(value);
        }

        public void WriteProperty(uint value)
        {
            Write(4u);
            Write(value);
        }

        public void WriteProperty(float value)
        {
            Write(4u);
            Write(value);
        }

        public void WriteProperty(double value)
        {
            Write(8u);
            Write(value);
        }

        public void WriteProperty(string value)
        {
            // The appended null byte is counted in the length: "ab" becomes 03 00 00 00 61 62 00.
            WriteProperty(Encoding.UTF8.GetBytes(value + "\0"));
        }

        public void WriteProperty(Color value)
        {
            Write(4u);
            // Alpha goes into the top byte: A=255, R=16, G=32, B=48 gives 0xFF102030. The int
            // shift is negative when alpha is 128 or more, but the uint cast keeps the bits.
            Write((uint)(value.A << 24 | value.R << 16 | value.G << 8 | value.B));
        }

        public void WriteProperty(byte[] value)
        {
            Write((uint)value.Length);
            Write(value);
        }

        public void Dispose()
        {
            // Flushes first so every buffered byte reaches the stream before the BinaryWriter is
            // released.
            _writer.Flush();
            _writer.Dispose();
        }
    }
}
