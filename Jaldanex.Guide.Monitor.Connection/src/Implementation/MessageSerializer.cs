/*
 * Wire format of the monitor connection. Every number is little-endian.
 * - Announcement, once per connection: int32 byte count, then the UTF-8 service id with its NUL
 *   ("gtf::monitor\0"); the side channels ("gtf::service::report", "gtf::service::framebuffer")
 *   are then acknowledged by an int32.
 * - Message frame: int32 byte count of what follows, byte message id ([MessageExport]), then the
 *   [SerializableProperty] values in ascending order (RequestId first in requests and responses).
 * - Values: primitives raw (bool 1 byte); string = uint32 byte count with the NUL, UTF-8 bytes, NUL;
 *   list = element count as the attribute's LengthType, then the elements; byte[] and every Tf
 *   property = uint32 byte count, then the bytes; IGtfValue = int32 type id (IGtfTypeProvider),
 *   then its value as a Tf property (color = uint32 0xAARRGGBB); an unknown type id is read as
 *   GtfUnknown holding the property's bytes.
 */
using System.ComponentModel.Composition;
using System.IO;
using Jaldanex.Guide.Monitor.Connection.Implementation.MessageDeserialization;
using Jaldanex.Guide.Monitor.Connection.Implementation.Serializers;
using Jaldanex.Guide.Monitor.Connection.Protocols;

namespace Jaldanex.Guide.Monitor.Connection.Implementation
{
    /// <summary>
    ///     Frames a message: serializes it by its registered id and properties, and reads it back.
    /// </summary>
    [Export(typeof(ISerializer))]
    internal class MessageSerializer : ISerializer
    {
        private readonly MessageSerializationInfoProvider _serializationInfoProvider;
        private readonly MessageDeserializerProvider _deserializerProvider;
        private readonly IValueSerializerProvider _valueSerializerProvider;

        [ImportingConstructor]
        public MessageSerializer(MessageSerializationInfoProvider serializationInfoProvider,
            MessageDeserializerProvider deserializerProvider, IValueSerializerProvider valueSerializerProvider)
        {
            _serializationInfoProvider = serializationInfoProvider;
            _deserializerProvider = deserializerProvider;
            _valueSerializerProvider = valueSerializerProvider;
        }

        public void Serialize(IGtfWriter writer, IMessage message)
        {
            var info = _serializationInfoProvider.GetSerializationInfo(message.GetType());
            using (var body = new MemoryStream())
            {
                using (var bodyWriter = new GtfWriter(body))
                {
                    bodyWriter.Write(info.MessageId);
                    foreach (var property in info.SerializableProperties)
                    {
                        var valueInfo = new SerializationInfo(message, property);
                        _valueSerializerProvider.GetSerializer(valueInfo.Type).Serialize(bodyWriter, valueInfo);
                    }
                }

                // The frame is written whole, so a failing property leaves nothing on the stream.
                writer.Write((int)body.Length);
                writer.Write(body.ToArray());
            }
        }

        public IMessage Deserialize(IGtfReader reader)
        {
            var length = reader.ReadRawInt32();
            using (var body = new GtfReader(new MemoryStream(reader.ReadRawBytes(length))))
            {
                var info = _serializationInfoProvider.GetSerializationInfo(body.ReadRawByte());
                return _deserializerProvider.GetDeserializerFor(info.MessageType)(body);
            }
        }
    }
}
