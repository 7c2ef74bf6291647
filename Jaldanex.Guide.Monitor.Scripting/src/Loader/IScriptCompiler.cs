namespace Jaldanex.Guide.Monitor.Scripting.Loader
{
    /// <summary>
    /// Compiler that transforms a .cs script into an assembly.
    /// </summary>
    internal interface IScriptCompiler
    {
        /// <summary>
        /// Compiles a script source at the given path into a <see cref="ScriptCompilationResult"/>.
        /// </summary>
        /// <param name="scriptPath">path of script file</param>
        /// <returns>a <see cref="ScriptCompilationResult"/></returns>
        ScriptCompilationResult CompileScript(string scriptPath);
    }
}
