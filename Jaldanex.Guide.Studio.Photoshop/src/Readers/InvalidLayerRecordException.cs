/*
 * Exception for a bad layer record; when innerException is left unset, null is passed on, so
 * InnerException stays empty.
 */
namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    using System;

    internal class InvalidLayerRecordException : Exception
    {
        public InvalidLayerRecordException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
