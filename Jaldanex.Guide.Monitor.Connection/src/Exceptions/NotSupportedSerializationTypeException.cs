/*
 * Exception for unsupported serialization: one constructor formats a resource text with a type's
 * full name, the other with a numeric message id that has no deserializer.
 */
using System;
using Jaldanex.Guide.Monitor.Properties;

namespace Jaldanex.Guide.Monitor.Connection.Exceptions
{
    internal class NotSupportedSerializationTypeException : Exception
    {
        public NotSupportedSerializationTypeException(Type type) : base(
            string.Format(Resources.NotSupported_SerializationTypeMessage, type.FullName)
        )
        { }

        public NotSupportedSerializationTypeException(byte messageId) : base(
            string.Format(Resources.NotSupported_DeserializationIdMessage, messageId)
        )
        { }
    }
}
