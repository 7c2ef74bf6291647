/*
 * Compiles one C# script in memory with the CodeDom C# provider. It references the assemblies that
 * hold the monitor context, model values, WPF colour types and runtime events, so scripts can use
 * those types. The source text comes from the injected extractor rather than being read directly.
 * The compiler messages are then sorted into errors and warnings on a new ScriptAssembly.
 */
using System.CodeDom.Compiler;
using System.ComponentModel.Composition;
using System.Reflection;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Scripting.Model;
using Jaldanex.Guide.Monitor.Scripting.MonitorContext;
using Jaldanex.Guide.Monitor.Service;

namespace Jaldanex.Guide.Monitor.Scripting.Loader
{
    /// <summary>
    /// This class is responsible for compiling .cs code into an Assembly.
    /// </summary>
    [Export(typeof(IAssemblyCompiler))]
    internal class AssemblyCompiler : IAssemblyCompiler
    {
        private ISourceExtractor _sourceExtractor;

        [ImportingConstructor]
        public AssemblyCompiler(ISourceExtractor sourceExtractor)
        {
            _sourceExtractor = sourceExtractor;
        }

        public ScriptAssembly CompileScript(string fileName)
        {
            var provider = CodeDomProvider.CreateProvider("CSharp");

            // GenerateInMemory keeps the compiled assembly off disk. WarningLevel 4 is the highest
            // level, so all warnings reach CompilerWarnings.
            var parameters = new CompilerParameters
            {
                GenerateInMemory = true,
                GenerateExecutable = false,
                WarningLevel = 4,
                ReferencedAssemblies =
                {
                    typeof(IMonitorContext).Assembly.Location,
                    typeof(ModelValue).Assembly.Location,
                    typeof(System.Windows.Media.Color).Assembly.Location,
                    typeof(IRuntimeEvent).Assembly.Location,
                }
            };

            CompilerResults result;
            // The provider is disposed as soon as compilation ends; only the results object is
            // used after this block.
            using (provider)
            {
                var sourceText = _sourceExtractor.GetSourceText(fileName);
                result = provider.CompileAssemblyFromSource(parameters, sourceText);
            }
            // The compiler read a temporary copy of the source: report the script's own file.
            foreach (CompilerError error in result.Errors)
            {
                error.FileName = fileName;
            }

            var scriptAssembly = BuildScriptAssembly(result);

            return scriptAssembly;
        }

        private static ScriptAssembly BuildScriptAssembly(CompilerResults result)
        {
            var scriptAssembly = new ScriptAssembly();

            // The collections are only replaced when at least one message exists. For example, one
            // warning and no errors gives that warning, an empty error collection and a usable
            // Assembly.
            if (result.Errors.HasWarnings || result.Errors.HasErrors)
            {
                AddCompilerResultsToAssembly(ref scriptAssembly, result.Errors);
            }

            // Warnings alone do not discard the compiled assembly.
            scriptAssembly.Assembly = result.Errors.HasErrors ? null : result.CompiledAssembly;

            return scriptAssembly;
        }

        private static void AddCompilerResultsToAssembly(ref ScriptAssembly scriptAssembly, CompilerErrorCollection result)
        {
            scriptAssembly.CompilerErrors = new CompilerErrorCollection();
            scriptAssembly.CompilerWarnings = new CompilerErrorCollection();
            foreach (CompilerError e in result)
            {
                if (e.IsWarning)
                {
                    scriptAssembly.CompilerWarnings.Add(e);
                }
                else
                {
                    scriptAssembly.CompilerErrors.Add(e);
                }
            }
        }
    }
}
