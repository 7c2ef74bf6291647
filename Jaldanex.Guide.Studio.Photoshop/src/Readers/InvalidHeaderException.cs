/*
 * Exception for a bad header, internal to its assembly, adding nothing beyond the base Exception's
 * message and cause.
 */
namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    using System;

    internal class InvalidHeaderException : Exception
    {
        public InvalidHeaderException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
