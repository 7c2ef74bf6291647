/*
 * Reads one property value from a Gtf reader as an object, guided by deserialization info.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;

namespace Jaldanex.Guide.Monitor.Connection.Implementation.Serializers
{
    internal interface IValueReader
    {
        object Deserialize(IGtfReader reader, DeserializationInfo deserializationInfo);
    }
}
