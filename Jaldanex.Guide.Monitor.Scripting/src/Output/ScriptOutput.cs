/*
 * Mutable record of one message with its severity. The constructor leaves TimeStamp at
 * default(DateTime).
 */
using System;

namespace Jaldanex.Guide.Monitor.Scripting.Output
{
    internal class ScriptOutput
    {
        public ScriptOutput(string msg, Severity severity)
        {
            Message = msg;
            Severity = severity;
        }
        
        public string Message { get; set; }
        public Severity Severity { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
