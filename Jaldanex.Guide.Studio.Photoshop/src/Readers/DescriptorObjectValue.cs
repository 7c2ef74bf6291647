/*
 * Pairs a descriptor key with its decoded value. GetValue returns the value only when it is of the
 * requested type, and otherwise that type's default.
 */
namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    internal class DescriptorObjectValue
    {
        public string Name { get; }
        public object Value { get; }

        public DescriptorObjectValue(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public T GetValue<T>()
        {
            if (Value is T result)
            {
                return result;
            }

            return default;
        }
    }
}
