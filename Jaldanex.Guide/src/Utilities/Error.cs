namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Represents a simple error message.
    /// </summary>
    public class Error
    {
        /// <summary>
        /// Gets the message.
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Error"/> class.
        /// </summary>
        /// <param name="message">The error message.</param>
        public Error(string message)
        {
            Message = message;
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this <see cref="Error" />.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this <see cref="Error" />.
        /// </returns>
        public override string ToString()
        {
            return Message;
        }
    }
}
