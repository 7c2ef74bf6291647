using System;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Checks the arguments a method is called with.
    /// </summary>
    public static class Precondition
    {
        /// <summary>
        /// Throws <see cref="ArgumentNullException"/> where the value is null.
        /// </summary>
        public static void IsNotNull(object value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        /// <summary>
        /// Throws <typeparamref name="TException"/> where the condition does not hold.
        /// </summary>
        public static void Requires<TException>(bool condition, string message = null) where TException : Exception
        {
            if (!condition)
            {
                throw message == null
                    ? (TException)Activator.CreateInstance(typeof(TException))
                    : (TException)Activator.CreateInstance(typeof(TException), message);
            }
        }

        /// <summary>
        /// Casts the value to <typeparamref name="T"/>, throwing <see cref="ArgumentException"/> where it is not one.
        /// </summary>
        public static T As<T>(this object value, string name)
        {
            if (value is T result)
            {
                return result;
            }
            throw new ArgumentException($"Expected a {typeof(T).Name}.", name);
        }
    }
}
