using Jaldanex.Guide.Monitor.Scripting.Model;

namespace Jaldanex.Guide.Monitor.Scripting.Loader
{
    /// <summary>
    /// Compiler that transforms a script file into an Assembly
    /// </summary>
    internal interface IAssemblyCompiler
    {
        /// <summary>
        /// Compiles a script source into an Assembly
        /// </summary>
        /// <param name="fileName">path of script file</param>
        /// <returns>ScriptAssembly containing the Assembly or description of compiler errors</returns>
        ScriptAssembly CompileScript(string fileName);
    }
}
