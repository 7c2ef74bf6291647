using System;

namespace Jaldanex.Guide.Monitor.Connection.Protocols.Attributes
{
    /// <summary>
    ///     Names a type that a value serializer reads or writes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class SupportedTypeAttribute : Attribute
    {
        public SupportedTypeAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }
}
