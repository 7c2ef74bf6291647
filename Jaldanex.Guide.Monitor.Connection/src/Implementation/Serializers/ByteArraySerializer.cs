/*
 * Writes and reads byte[] values as a single GTF property, registered through MEF for the byte[]
 * type.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Connection.Implementation.Serializers
{
    [Export(typeof(IValueWriter))]
    [Export(typeof(IValueReader))]
    [SupportedType(typeof(byte[]))]
    internal class ByteArraySerializer : IValueWriter, IValueReader
    {
        public void Serialize(IGtfWriter writer, SerializationInfo info)
        {
            var bytes = (byte[]) info.Value;
            writer.WriteProperty(bytes);
        }

        /// <summary>
        /// The DeserializationInfo is not consulted here, so the reader alone decides how many
        /// bytes form the property.
        /// </summary>
        public object Deserialize(IGtfReader reader, DeserializationInfo serialization)
        {
            return reader.ReadRawTfProperty();
        }
    }
}
