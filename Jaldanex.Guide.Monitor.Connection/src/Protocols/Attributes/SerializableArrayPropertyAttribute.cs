using System;

namespace Jaldanex.Guide.Monitor.Connection.Protocols.Attributes
{
    /// <summary>
    ///     Marks a list property; its element count is written first, as a value of <see cref="LengthType" />.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SerializableArrayPropertyAttribute : SerializablePropertyAttribute
    {
        public SerializableArrayPropertyAttribute(int order, Type lengthType) : base(order)
        {
            LengthType = lengthType;
        }

        public Type LengthType { get; }
    }
}
