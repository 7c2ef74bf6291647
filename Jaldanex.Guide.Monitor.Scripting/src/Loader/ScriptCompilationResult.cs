namespace Jaldanex.Guide.Monitor.Scripting.Loader
{
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using Jaldanex.Guide.Monitor.Scripting.Model;
    using System.Linq;

    /// <summary>
    /// Helper class that contains compile results.
    /// </summary>
    internal class ScriptCompilationResult
    {
        internal string Path { get; }

        internal IEnumerable<ScriptMethod> ScriptMethods { get; }

        internal CompilerErrorCollection CompilerErrors { get; }

        internal CompilerErrorCollection CompilerWarnings { get; }

        internal List<LoadError> LoadErrors { get; }

        /// <summary>
        /// Constructor for ScriptCompilationResult.
        /// </summary>
        /// <param name="scriptPath">The path to the script.</param>
        /// <param name="scriptMethods">The ScriptMethods.</param>
        /// <param name="compilerErrors">The compiler errors.</param>
        /// <param name="compilerWarnings">The compiler warnings.</param>
        /// <param name="loadErrors">The load errors.</param>
        public ScriptCompilationResult(string scriptPath, IEnumerable<ScriptMethod> scriptMethods, CompilerErrorCollection compilerErrors, CompilerErrorCollection compilerWarnings, List<LoadError> loadErrors)
        {
            Path = scriptPath;
            ScriptMethods = scriptMethods;
            CompilerErrors = compilerErrors;
            CompilerWarnings = compilerWarnings;
            LoadErrors = loadErrors;
        }

        /// <summary>
        /// Determines if applicable the compiler has produced errors.
        /// </summary>
        /// <returns>True if compiler errors are found.</returns>
        public bool HasCompilerErrors()
        {
            return CompilerErrors != null
                   && CompilerErrors.HasErrors;
        }

        /// <summary>
        /// Determines if applicable the compiler has produced warnings.
        /// </summary>
        /// <returns>True if compiler warnings are found.</returns>
        public bool HasCompilerWarnings()
        {
            return CompilerWarnings != null
                   && CompilerWarnings.HasWarnings;
        }

        /// <summary>
        /// Determines if there are any load errors.
        /// </summary>
        /// <returns>True if load errors occured.</returns>
        public bool HasLoadErrors()
        {
            return LoadErrors != null
                   && LoadErrors.Any();
        }
    }
}
