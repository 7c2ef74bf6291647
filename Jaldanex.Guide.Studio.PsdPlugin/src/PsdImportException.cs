/*
 * Exception for PSD import failures, carrying a message and the underlying cause.
 */
namespace Jaldanex.Guide.Studio.PsdPlugin
{
    using System;

    public class PsdImportException : Exception
    {
        public PsdImportException(string message, Exception cause)
            : base(message, cause)
        {
        }
    }
}
