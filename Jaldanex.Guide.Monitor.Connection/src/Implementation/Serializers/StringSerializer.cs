/*
 * Encodes strings as UTF-8 with a 32-bit length prefix and a trailing terminator, and reads them
 * back in that same shape.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;
using System.ComponentModel.Composition;
using System.IO;
using System.Text;

namespace Jaldanex.Guide.Monitor.Connection.Implementation.Serializers
{
    [Export(typeof(IValueWriter))]
    [Export(typeof(IValueReader))]
    [SupportedType(typeof(string))]
    internal class StringSerializer : IValueWriter, IValueReader
    {
        public void Serialize(IGtfWriter writer, SerializationInfo info)
        {
            string text = (string)info.Value;
            var textBytes = Encoding.UTF8.GetBytes(text);

            // The length counts the terminator too. For example, text that is 3 UTF-8 bytes long
            // is written with a length of 3 plus SIZEOF_STRING_TERMINATOR.
            writer.Write((uint)textBytes.Length + SerializationConstants.SIZEOF_STRING_TERMINATOR);
            writer.Write(textBytes);
            writer.Write(SerializationConstants.STRING_TERMINATOR); // To have the opportunity to use it without the prefix in frames.
        }
        
        public object Deserialize(IGtfReader reader, DeserializationInfo serialization)
        {
            var rawLength = reader.ReadRawUInt32();
            // Serialize never writes zero, because it always adds the terminator size. Lengths
            // above int.MaxValue would not fit the int count that ReadRawBytes takes.
            if (rawLength == 0 || rawLength > int.MaxValue)
            {
                throw new InvalidDataException();
            }

            var stringLength = (int)rawLength;
            var textBytes = reader.ReadRawBytes(stringLength);
            // A short read means the stream ended inside the string.
            if (textBytes == null || textBytes.Length < stringLength)
            {
                throw new InvalidDataException();
            }

            // The terminator bytes are read from the stream but dropped from the decoded text.
            return Encoding.UTF8.GetString(textBytes, 0, stringLength - SerializationConstants.SIZEOF_STRING_TERMINATOR);
        }
    }
}
