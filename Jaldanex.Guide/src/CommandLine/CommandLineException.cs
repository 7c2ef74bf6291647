using System;

namespace Jaldanex.Guide.CommandLine
{
    /// <summary>
    /// Thrown when the command line cannot be parsed.
    /// </summary>
    public class CommandLineException : Exception
    {
        public CommandLineException(string message) : base(message)
        {
        }
    }
}
