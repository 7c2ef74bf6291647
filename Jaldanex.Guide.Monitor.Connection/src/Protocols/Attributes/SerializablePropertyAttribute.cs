using System;

namespace Jaldanex.Guide.Monitor.Connection.Protocols.Attributes
{
    /// <summary>
    ///     Marks a property that is written to the stream, at its place in ascending <see cref="Order" />.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SerializablePropertyAttribute : Attribute
    {
        public SerializablePropertyAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; }
    }
}
