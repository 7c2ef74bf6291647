/*
 * Indexes every exported IMessage by its one-byte message id and by its runtime type, so the same
 * MessageSerializationInfo is found by id or by type. Both tables are built once in the
 * constructor and are read-only afterwards. Looking up a key that was not registered throws
 * NotSupportedSerializationTypeException.
 */
using Jaldanex.Guide.Monitor.Connection.Exceptions;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Connection.Implementation
{
    [Export(typeof(MessageSerializationInfoProvider))]
    internal class MessageSerializationInfoProvider
    {
        private ReadOnlyDictionary<byte, MessageSerializationInfo> _supportedMessagesById;

        private ReadOnlyDictionary<Type, MessageSerializationInfo> _supportedMessagesByType;

        [ImportingConstructor]
        public MessageSerializationInfoProvider([ImportMany] IEnumerable<Lazy<IMessage, IMessageMetadata>> supportedMessageTypes)
        {
            InitializeDictionaries(supportedMessageTypes);
        }

        private void InitializeDictionaries(IEnumerable<Lazy<IMessage, IMessageMetadata>> supportedMessageTypes)
        {
            var messageById = new Dictionary<byte, MessageSerializationInfo>();
            var messageByType = new Dictionary<Type, MessageSerializationInfo>();

            // Two messages that share an id, or the same type exported twice, make Add throw and
            // abort construction.
            foreach (var messageMetadata in supportedMessageTypes)
            {
                var messageId = GetMessageId(messageMetadata);
                var messageType = GetMessageType(messageMetadata);
                // Property reflection is put off until SerializableProperties is first read for
                // this message type.
                var serializationInfo = new MessageSerializationInfo(messageType, messageId, () => messageType.SerializableProperties());

                messageById.Add(messageId, serializationInfo);
                messageByType.Add(messageType, serializationInfo);
            }

            _supportedMessagesById = new ReadOnlyDictionary<byte, MessageSerializationInfo>(messageById);
            _supportedMessagesByType = new ReadOnlyDictionary<Type, MessageSerializationInfo>(messageByType);
        }

        private Type GetMessageType(Lazy<IMessage, IMessageMetadata> messageMetadata)
        {
            // Value creates the exported instance only so that its runtime type can be read.
            return messageMetadata.Value.GetType();
        }

        private byte GetMessageId(Lazy<IMessage, IMessageMetadata> messageMetadata)
        {
            return messageMetadata.Metadata.MessageId;
        }

        public MessageSerializationInfo GetSerializationInfo(byte id)
        {
            return GetSerializationInfoFromDictionary(_supportedMessagesById, id);
        }

        public MessageSerializationInfo GetSerializationInfo(Type type)
        {
            return GetSerializationInfoFromDictionary(_supportedMessagesByType, type);
        }

        public IEnumerable<Type> GetRegisteredMessageTypes()
        {
            // Returns the key view of the read-only table, so callers cannot change the
            // registrations through it.
            return _supportedMessagesByType.Keys;
        }

        private MessageSerializationInfo GetSerializationInfoFromDictionary<T>(ReadOnlyDictionary<T, MessageSerializationInfo> dictionary, T key)
        {
            var result = dictionary.TryGetValue(key, out var info);
            if (!result)
            {
                // The dynamic cast moves overload resolution to run time, so a byte key and a Type
                // key each reach the exception constructor that matches their actual type.
                throw new NotSupportedSerializationTypeException((dynamic)key);
            }

            return info;
        }
    }
}
