/*
 * Supplies the value writer or value reader for a given property type.
 */
using System;

namespace Jaldanex.Guide.Monitor.Connection.Implementation.Serializers
{
    internal interface IValueSerializerProvider
    {
        IValueWriter GetSerializer(Type type);

        IValueReader GetDeserializer(Type type);
    }
}
