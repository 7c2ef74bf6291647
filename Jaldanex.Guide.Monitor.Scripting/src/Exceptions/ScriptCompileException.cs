/*
 * Exception that carries the compiler's error collection for a script that failed to compile.
 */
using System;
using System.CodeDom.Compiler;

namespace Jaldanex.Guide.Monitor.Scripting.Exceptions
{
    public class ScriptCompileException : Exception
    {
        public CompilerErrorCollection Errors { get; private set; }

        public ScriptCompileException ( CompilerErrorCollection errors )
        {
            Errors = errors;
        }
    }
}
