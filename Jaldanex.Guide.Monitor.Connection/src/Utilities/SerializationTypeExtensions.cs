using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Utilities
{
    /// <summary>
    ///     Reflection and look-up helpers of the serializers.
    /// </summary>
    public static class SerializationTypeExtensions
    {
        /// <summary>
        ///     The properties marked with <see cref="SerializablePropertyAttribute" />, in their serialization order.
        /// </summary>
        public static ReadOnlyCollection<PropertyInfo> SerializableProperties(this Type type)
        {
            return type.GetProperties()
                .Select(property => new { property, attribute = property.GetCustomAttribute<SerializablePropertyAttribute>() })
                .Where(p => p.attribute != null)
                .OrderBy(p => p.attribute.Order)
                .Select(p => p.property)
                .ToList()
                .AsReadOnly();
        }

        /// <summary>
        ///     The types named by the <see cref="SupportedTypeAttribute" />s of a serializer class.
        /// </summary>
        public static IEnumerable<Type> SupportedTypes(this Type type)
        {
            return type.GetCustomAttributes<SupportedTypeAttribute>().Select(attribute => attribute.Type);
        }

        /// <summary>
        ///     The key a serializer is registered under: the generic type definition for generic types.
        /// </summary>
        public static Type GetSerializationType(this Type type)
        {
            return type.IsGenericType ? type.GetGenericTypeDefinition() : type;
        }

        /// <summary>
        ///     Finds the value of the first key that the dictionary holds.
        /// </summary>
        public static bool TryGetAnyValueFrom<TKey, TValue>(this IEnumerable<TKey> keys,
            IReadOnlyDictionary<TKey, TValue> dictionary, out TValue value)
        {
            foreach (var key in keys)
            {
                if (dictionary.TryGetValue(key, out value))
                {
                    return true;
                }
            }

            value = default(TValue);
            return false;
        }

        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key,
            TValue defaultValue)
        {
            return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }
    }
}
