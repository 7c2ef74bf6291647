/*
 * Plain mutable bundle holding a compiled script's loaded assembly with its compiler errors,
 * warnings and load errors. AssemblyContentAnalyzer reads only the Assembly.
 */
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Reflection;

namespace Jaldanex.Guide.Monitor.Scripting.Model
{
    public class ScriptAssembly
    {
        public Assembly Assembly { get; set; }
        public CompilerErrorCollection CompilerErrors { get; set; }
        public CompilerErrorCollection CompilerWarnings { get; set; }
        public List<LoadError> LoadErrors { get; set; }
    }
}
