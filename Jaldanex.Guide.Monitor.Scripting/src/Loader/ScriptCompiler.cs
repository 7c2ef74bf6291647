namespace Jaldanex.Guide.Monitor.Scripting.Loader
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;

    using Jaldanex.Guide.Monitor.Scripting.Analyzer;
    using Jaldanex.Guide.Monitor.Scripting.Exceptions;
    using Jaldanex.Guide.Monitor.Scripting.Model;

    /// <summary>
    /// Compiles the scripts and centralizes information about compiled script.
    /// </summary>
    [Export(typeof(IScriptCompiler))]
    internal class ScriptCompiler : IScriptCompiler
    {
        /// <summary>
        /// Collection of available assemblies loaders.
        /// </summary>
        private readonly IEnumerable<IAssemblyLoader> _assemblyLoader;

        /// <summary>
        /// Constructor for ScriptCompiler.
        /// </summary>
        /// <param name="assemblyLoader">Collection of available assemblies loaders.</param>
        [ImportingConstructor]
        public ScriptCompiler([ImportMany(typeof(IAssemblyLoader))] IEnumerable<IAssemblyLoader> assemblyLoader)
        {
            this._assemblyLoader = assemblyLoader;
        }

        /// <summary>
        /// Compiles the script.
        /// </summary>
        /// <param name="scriptPath">Path to the script.</param>
        /// <returns>Compiles the script and returns a <c>ScriptCompilationResult</c>.</returns>
        /// <exception cref="CompatibleLoaderNotFoundException">CompatibleLoaderNotFoundException</exception>
        public ScriptCompilationResult CompileScript(string scriptPath)
        {
            var scriptAssembly = GetScriptAssembly(scriptPath);

            var scriptMethods = GetScriptMethods(scriptAssembly);

            return new ScriptCompilationResult(
                scriptPath,
                scriptMethods,
                scriptAssembly.CompilerErrors,
                scriptAssembly.CompilerWarnings,
                scriptAssembly.LoadErrors);
        }

        /// <summary>
        /// Gets the <c>ScriptAssembly</c> representation of the given script path.
        /// </summary>
        /// <param name="scriptPath">Path to the script.</param>
        /// <returns>Returns the script assembly.</returns>
        /// <exception cref="CompatibleLoaderNotFoundException">CompatibleLoaderNotFoundException</exception>
        private ScriptAssembly GetScriptAssembly(string scriptPath) 
        {
            var compatibleLoader = GetCompatibleLoader(this._assemblyLoader, scriptPath);

            if (compatibleLoader == null)
            {
                throw new CompatibleLoaderNotFoundException();
            }

            var scriptAssembly = compatibleLoader.LoadAssembly(scriptPath);

            return scriptAssembly;
        }

        /// <summary>
        /// Gets a possible compatible loader.
        /// </summary>
        /// <param name="assemblyLoaders">Collection of available loaders.</param>
        /// <param name="scriptPath">Path to the script that should be loaded.</param>
        /// <returns>Returns a iassemblyloader if other found.</returns>
        private static IAssemblyLoader GetCompatibleLoader(IEnumerable<IAssemblyLoader> assemblyLoaders, string scriptPath)
        {
            return assemblyLoaders.FirstOrDefault(assemblyLoader => assemblyLoader.IsCompatibleWithFileType(scriptPath));
        }

        /// <summary>
        /// Gets the script methods.
        /// </summary>
        /// <param name="scriptAssembly">Script assembly instance.</param>
        /// <returns>Returns a collection of script methods.</returns>
        private static IEnumerable<ScriptMethod> GetScriptMethods(ScriptAssembly scriptAssembly)
        {
            var scriptMethods = new AssemblyContentAnalyzer(scriptAssembly).GetScriptMethods();

            return scriptMethods;
        }
    }
}
