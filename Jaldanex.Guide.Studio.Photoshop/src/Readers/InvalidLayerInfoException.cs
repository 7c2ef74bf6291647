/*
 * Exception for bad layer information; its constructor passes the message and optional cause
 * unchanged to Exception.
 */
namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    using System;

    internal class InvalidLayerInfoException : Exception
    {
        public InvalidLayerInfoException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
