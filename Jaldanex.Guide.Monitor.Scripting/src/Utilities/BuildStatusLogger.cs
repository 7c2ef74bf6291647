using System.Collections.Generic;
using Jaldanex.Guide.Monitor.Scripting.Loader;
using Jaldanex.Guide.Monitor.Scripting.Model;
using Jaldanex.Guide.Monitor.Scripting.Output;

namespace Jaldanex.Guide.Monitor.Scripting.Utilities
{
    /// <summary>
    /// Init must be called before DisplayBuildResults, because every message goes through the
    /// logger it sets. Script calls it in its constructor.
    /// </summary>
    internal class BuildStatusLogger : IBuildStatusLogger
    {
        private IScriptLogger _scriptLogger;

        public void Init(IScriptLogger scriptLogger)
        {
            _scriptLogger = scriptLogger;
        }

        /// <summary>
        /// Writes a "Build finished" line, then exactly one outcome. Load errors win and suppress
        /// warnings entirely. Otherwise warnings are listed, followed by either the errors with a
        /// failure banner or the success banner. Example: 2 warnings and 1 error log the finished
        /// line, two warnings, one error and then "Build failed".
        /// </summary>
        public void DisplayBuildResults(ScriptCompilationResult compilationResult)
        {
            _scriptLogger.LogMessage("Build finished: " + compilationResult.Path, Severity.Info);

            if (compilationResult.HasLoadErrors())
            {
                DisplayLoadFailureResults(compilationResult.LoadErrors);
                return;
            }

            // Warnings come before the error check, so they still appear when compilation fails.
            if (compilationResult.HasCompilerWarnings())
            {
                DisplayBuildWarnings(compilationResult.CompilerWarnings);
            }

            if (compilationResult.HasCompilerErrors())
            {
                DisplayBuildFailureResults(compilationResult.CompilerErrors);
                return;
            }

            DisplayBuildSuccessResults();
        }

        private void DisplayBuildWarnings(System.CodeDom.Compiler.CompilerErrorCollection compilerWarnings)
        {
            // Each entry is logged through ToString().
            foreach (var warning in compilerWarnings)
            {
                _scriptLogger.LogWarning(warning.ToString());
            }
        }

        private void DisplayLoadFailureResults(IEnumerable<LoadError> loadErrors)
        {
            foreach (var error in loadErrors)
            {
                _scriptLogger.LogError(error.ErrorMessage);
            }
            // Load failures end with the same banner as compiler failures.
            _scriptLogger.LogError("========== Build failed ==========");
        }

        private void DisplayBuildSuccessResults()
        {
            _scriptLogger.LogInfo("========== Build succeeded ==========");
        }

        private void DisplayBuildFailureResults(System.CodeDom.Compiler.CompilerErrorCollection compilerErrors)
        {
            foreach (var error in compilerErrors)
            {
                _scriptLogger.LogError(error.ToString());
            }
            _scriptLogger.LogError("========== Build failed ==========");
        }
    }
}
