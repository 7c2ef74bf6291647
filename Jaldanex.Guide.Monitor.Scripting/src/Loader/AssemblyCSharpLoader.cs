/*
 * Loads .cs scripts by first running the base loader's file-type and loadability checks on the
 * path, then handing the path to the injected compiler. Failures before compilation, and
 * IOExceptions thrown while compiling, come back as a ScriptAssembly with a null Assembly and one
 * LoadError that names the path. Compiler errors and warnings come back inside the compiler's own
 * result.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using Jaldanex.Guide.Monitor.Scripting.Model;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Monitor.Scripting.Loader
{
    /// <summary>
    /// Loader for .cs scripts. Compiles the script and returns a new ScriptAssembly.
    /// </summary>
    [Export(typeof(IAssemblyLoader))]
    internal class AssemblyCSharpLoader : AssemblyLoader
    {
        private readonly IAssemblyCompiler _compiler;

        [ImportingConstructor]
        internal AssemblyCSharpLoader(IAssemblyCompiler compiler, IFileService fileService) : base(fileService)
        {
            FileExtension = ".cs";
            _compiler = compiler;
        }

        public override ScriptAssembly LoadAssembly(string filePath)
        {
            ScriptAssembly newScriptAssembly = null;
            // If either check fails, the caller gets a single load error and the compiler is never
            // called for that path.
            if (!IsCompatibleWithFileType(filePath) || !IsLoadable(filePath))
            {
                return new ScriptAssembly
                {
                    Assembly = null,
                    CompilerErrors = null,
                    LoadErrors = new List<LoadError>
                    {
                        new LoadError(filePath + " is an invalid file or could not be found.")
                    }
                };
            }

            try
            {
                newScriptAssembly = _compiler?.CompileScript(filePath);
            }
            catch (IOException e)
            {
                return new ScriptAssembly
                {
                    Assembly = null,
                    CompilerErrors = null,
                    LoadErrors = new List<LoadError>
                    {
                        new LoadError(filePath + " could not be read: " + e.Message)
                    }
                };
            }

            // A missing compiler or a null result still gives callers a non-null, empty
            // ScriptAssembly.
            return newScriptAssembly ?? new ScriptAssembly();
        }
    }
}
