using System;

namespace Jaldanex.Guide.Monitor.Scripting.Exceptions
{
    /// <summary>
    /// Represents the exception that is thrown in the CreateMonitoringApi method of IMonitoringApiFactory,
    /// when there was no compatible loader for the given file type found.
    /// </summary>
    internal class CompatibleLoaderNotFoundException : Exception
    {
        private const string ERROR_MESSAGE = "A compatible loader could not be found";

        public CompatibleLoaderNotFoundException() : base(ERROR_MESSAGE)
        {}

    }
}
