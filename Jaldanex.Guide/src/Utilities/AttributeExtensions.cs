using System;
using System.Linq;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Provides helper methods for attributes.
    /// </summary>
    public static class AttributeExtensions
    {
        /// <summary>
        /// Gets the value of the specified <typeparamref name="TAttribute"/> of the <see cref="Type"/>.
        /// </summary>
        /// <typeparam name="TAttribute">The <see cref="Attribute"/> type.</typeparam>
        /// <typeparam name="TValue">The value type.</typeparam>
        /// <param name="type">The type to get the attribute from.</param>
        /// <param name="valueSelector">Function for selecting the value the attribute</param>
        /// <returns>The attribute value, if present, else <typeparamref name="TValue"/>'s default value.</returns>
        public static TValue GetAttributeValue<TAttribute, TValue>(this Type type, Func<TAttribute, TValue> valueSelector) where TAttribute : Attribute
        {
            var attribute = type.GetCustomAttributes(typeof(TAttribute), true).FirstOrDefault() as TAttribute;
            if (attribute == null)
            {
                return default(TValue);
            }
            return valueSelector(attribute);
        }
    }
}
