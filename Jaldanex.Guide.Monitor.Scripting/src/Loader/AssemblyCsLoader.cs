/*
 * MEF-exported loader that turns a C# source file into an assembly by compiling it with a new
 * AssemblyCompiler on each call.
 */
using System.ComponentModel.Composition;
using System.Reflection;
using Jaldanex.Guide.Monitor.Scripting.Exceptions;

namespace Jaldanex.Guide.Monitor.Scripting.Loader
{
    [Export ( typeof ( IAssemblyLoader ) )]
    internal class AssemblyCsLoader : AssemblyLoader
    {
        [ImportingConstructor]
        public AssemblyCsLoader ( )
        {
            FileExtension = ".cs";
        }

        public override Assembly LoadAssembly ( string fileName )
        {
            // The check runs before compiling, so a file of another type fails with
            // ScriptLoadException and never reaches the compiler.
            if ( !IsCompatibleWithFileType ( fileName ) )
            {
                throw new ScriptLoadException ( string.Format ( "{0} is an invalid file", fileName ) );
            }
            var assemblyCompiler = new AssemblyCompiler ();
            return assemblyCompiler.CompileCodeFile ( fileName );                    
        }
    }
}
