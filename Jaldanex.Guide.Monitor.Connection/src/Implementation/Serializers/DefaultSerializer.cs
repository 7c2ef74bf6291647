/*
 * Serializes an object field by field. It reflects over the type's serializable properties and
 * hands each one to the serializer that the provider selects for that property's type, and this
 * may be this class again for nested objects. Deserialization walks the same property list, so
 * writer and reader stay aligned only while SerializableProperties returns a stable order.
 */
using Jaldanex.Guide.Monitor.Connection.Exceptions;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;
using Jaldanex.Guide.Monitor.Utilities;
using System;
using System.Collections.ObjectModel;
using System.Reflection;

namespace Jaldanex.Guide.Monitor.Connection.Implementation.Serializers
{
    internal class DefaultSerializer : IValueWriter, IValueReader
    {
        private readonly System.Lazy<IValueSerializerProvider> _lazyProvider;

        private IValueSerializerProvider Provider => _lazyProvider.Value;

        /// <summary>
        /// The provider is resolved on first use rather than here, so this serializer can be built
        /// before the provider is available.
        /// </summary>
        public DefaultSerializer(System.Lazy<IValueSerializerProvider> lazyProvider)
        {
            _lazyProvider = lazyProvider;
        }

        public void Serialize(IGtfWriter writer, SerializationInfo info)
        {
            ReadOnlyCollection<PropertyInfo> properties = info.Type.SerializableProperties();

            properties.ThrowIfNullOrEmpty(info.Type);

            foreach (PropertyInfo property in properties)
            {
                var serialInfo = new SerializationInfo(info.Value, property);

                var serializer = Provider.GetSerializer(serialInfo.Type);
                serializer.Serialize(writer, serialInfo);
            }
        }

        public object Deserialize(IGtfReader reader, DeserializationInfo serialization)
        {
            ReadOnlyCollection<PropertyInfo> properties = serialization.Type.SerializableProperties();

            properties.ThrowIfNullOrEmpty(serialization.Type);

            // Requires a public parameterless constructor on the target type. Properties are then
            // set one at a time, in the order they are read.
            object objToDeserialize = System.Activator.CreateInstance(serialization.Type);
            foreach (var propertyInfo in properties)
            {
                var deserializer = Provider.GetDeserializer(propertyInfo.PropertyType);
                var deserializationInfo = CreateDeserializationInfo(propertyInfo);

                object value = deserializer.Deserialize(reader, deserializationInfo);
                propertyInfo.SetValue(objToDeserialize, value);
            }

            return objToDeserialize;
        }

        /// <summary>
        /// SerializableArrayInfo stays null when the property has no
        /// SerializableArrayPropertyAttribute.
        /// </summary>
        private DeserializationInfo CreateDeserializationInfo(PropertyInfo propertyInfo)
        {
            return new DeserializationInfo()
            {
                Type = propertyInfo.PropertyType,
                SerializableArrayInfo = propertyInfo.GetCustomAttribute<SerializableArrayPropertyAttribute>()
            };
        }
    }

    /// <summary>
    /// Context for each property that is passed to readers: the target type and optional array
    /// metadata.
    /// </summary>
    internal class DeserializationInfo
    {
        public Type Type { get; set; }

        public SerializableArrayPropertyAttribute SerializableArrayInfo { get; set; }
    }
}
