/*
 * Holds one message type's wire id together with its serializable properties. The property list is
 * computed only on first access, through a Lazy wrapper.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;

namespace Jaldanex.Guide.Monitor.Connection.Implementation
{
    internal class MessageSerializationInfo
    {
        private readonly Type _messageType;

        private readonly byte _messageId;

        public Type MessageType => _messageType;

        public byte MessageId => _messageId;

        private readonly Lazy<ReadOnlyCollection<PropertyInfo>> _serializableProperties;

        public ReadOnlyCollection<PropertyInfo> SerializableProperties => _serializableProperties.Value;

        public MessageSerializationInfo(Type messageType, byte messageId, Func<ReadOnlyCollection<PropertyInfo>> propertiesFactory)
        {
            _messageType = messageType;
            _messageId = messageId;
            // The factory runs once, on the first read of SerializableProperties, and its result
            // is cached for later reads.
            _serializableProperties = new Lazy<ReadOnlyCollection<PropertyInfo>>(propertiesFactory);
        }
    }
}
