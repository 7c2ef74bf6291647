/*
 * Shows an open-file dialog for a single file, with its title and filter taken from the resources,
 * and returns whether the user confirmed along with the chosen path; MEF exports it as the
 * IScriptFileService implementation.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Properties;
using Microsoft.Win32;

namespace Jaldanex.Guide.Monitor.Ui.Components.Scripting.Utilities
{
    [Export(typeof(IScriptFileService))]
    internal class ScriptFileService : IScriptFileService
    {
        public FileSelectionResult GetFileFromUser()
        {
            var result = new FileSelectionResult();
            var dialog = new OpenFileDialog
            {
                Title = Resources.Scripting_OpenScript_DialogTitle,
                Multiselect = false,
                Filter = Resources.Scripting_OpenScript_FileFilter
            };

            var dialogResult = dialog.ShowDialog(null);
            result.Success = dialogResult.Value;
            // The path is copied whatever the dialog result was, so callers rely on Success to
            // tell a confirmed choice from a cancelled one.
            result.FileName = dialog.FileName;

            return result;
        }
    }
}
