/*
 * Event data that Script passes with CompilationStarted and CompilationFinished, built from the
 * path being compiled.
 */
using System;

namespace Jaldanex.Guide.Monitor.Scripting.Model
{
    public class ScriptCompilationEventArgs : EventArgs
    {
        private string FileName { get; }

        public ScriptCompilationEventArgs(string fileName)
        {
            FileName = fileName;
        }
    }
}
