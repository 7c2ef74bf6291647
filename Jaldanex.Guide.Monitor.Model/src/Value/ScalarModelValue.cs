using System;

namespace Jaldanex.Guide.Monitor.Model.Value
{
    /// <summary>
    /// Represents a scalar value in Model.
    /// </summary>
    /// <typeparam name="T">The managed type of the value.</typeparam>
    public class ScalarModelValue<T> : ModelValue
    {
        private T _value;

        /// <summary>
        /// Gets or sets the value as an object.
        /// </summary>
        public override object Value
        {
            get { return _value; }
            set
            {
                if (Object.Equals(_value, value))
                    return;

                _value = (T) value;
            }
        }

        public static implicit operator T(ScalarModelValue<T> value)
        {
            return value._value;
        }
    }
}
