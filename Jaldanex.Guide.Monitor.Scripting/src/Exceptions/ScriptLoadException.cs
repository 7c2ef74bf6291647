/*
 * Exception for a script file that could not be loaded.
 */
using System;

namespace Jaldanex.Guide.Monitor.Scripting.Exceptions
{
    public class ScriptLoadException : Exception
    {
        public ScriptLoadException ( string message ) : base ( message ) { }
    }
}
