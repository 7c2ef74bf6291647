using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jaldanex.Guide.Monitor.Scripting.Model
{
    /// <summary>
    /// Interface for the script management and access.
    /// </summary>
    public interface IScript
    {
        /// <summary>
        /// Event for script changed
        /// </summary>
        event EventHandler<ScriptChangeEventArgs> ScriptChanged;

        /// <summary>
        /// Event for compilation started
        /// </summary>
        event EventHandler<ScriptCompilationEventArgs> CompilationStarted;

        /// <summary>
        /// Event for compilation finished
        /// </summary>
        event EventHandler<ScriptCompilationEventArgs> CompilationFinished;

        /// <summary>
        /// The script methods of this script.
        /// </summary>
        IEnumerable<ScriptMethod> ScriptMethods { get; set; }

        /// <summary>
        /// The compiler errors from the compilation.
        /// </summary>
        CompilerErrorCollection CompilerErrors { get; set; }

        /// <summary>
        /// The compiler warning from the compilation.
        /// </summary>
        CompilerErrorCollection CompilerWarnings { get; set; }

        /// <summary>
        /// The errors from the load operation.
        /// </summary>
        List<LoadError> LoadErrors { get; }


        /// <summary>
        /// Loads a script from a given path.
        /// </summary>
        /// <param name="scriptPath"></param>
        Task LoadScriptAsync(string scriptPath);

        /// <summary>
        /// Start the execution of the script method asynchronous.
        /// </summary>
        /// <param name="scriptMethod"></param>
        Task StartScriptAsync(ScriptMethod scriptMethod);

        /// <summary>
        /// Abort the current execution, if there is one.
        /// </summary>
        void AbortScriptExecution();
    }
}
