/*
 * Exception with a fixed default message, raised when Gtf type configuration info has not been
 * supplied.
 */
using System;

namespace Jaldanex.Guide.Monitor.Connection.Exceptions
{
    internal class GtfTypeConfigurationMissingException : Exception
    {
        internal const string DEFAULT_MESSAGE = "Gtf types configuration info wasn't provided";

        public GtfTypeConfigurationMissingException() : base(DEFAULT_MESSAGE)
        { }
    }
}
