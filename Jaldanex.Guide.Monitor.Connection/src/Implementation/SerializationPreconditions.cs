/*
 * Guards serializers against types that expose no serializable properties.
 */
using Jaldanex.Guide.Monitor.Connection.Exceptions;
using System;
using System.Collections.ObjectModel;
using System.Reflection;

namespace Jaldanex.Guide.Monitor.Connection.Implementation
{
    internal static class SerializationPreconditions
    {
        /// <summary>
        /// Null and empty property lists are treated alike, and both report the offending type
        /// through NotSupportedSerializationTypeException.
        /// </summary>
        public static void ThrowIfNullOrEmpty(this ReadOnlyCollection<PropertyInfo> serializableProperties, Type type)
        {
            if (serializableProperties == null)
            {
                throw new NotSupportedSerializationTypeException(type);
            }
            if (serializableProperties.Count == 0)
            {
                throw new NotSupportedSerializationTypeException(type);
            }
        }
    }
}
