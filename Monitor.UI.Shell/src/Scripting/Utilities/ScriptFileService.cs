/*
 * MEF-exported service that asks the user to pick a single script file in the Win32 open-file
 * dialog. It uses the title and filter from the resources and reports whether the user confirmed a
 * file and which file it was.
 */
using Jaldanex.Guide.Monitor.Properties;
using Microsoft.Win32;
using System.ComponentModel.Composition;
using System.Windows;

namespace Jaldanex.Guide.Monitor.Ui.Scripting.Utilities
{
    [Export(typeof(IScriptFileService))]
    public class ScriptFileService : IScriptFileService
    {
        public FileSelectionResult GetFileFromUser()
        {
            var result = new FileSelectionResult();

            var ofd = new OpenFileDialog
            {
                Title = Resources.Scripting_OpenScript_DialogTitle,
                Multiselect = false,
                Filter = Resources.Scripting_OpenScript_FileFilter
            };
         
            // With a null owner, the dialog has no owner window. The dialog returns true on OK and
            // false on cancel, and when cancelled FileName is left empty.
            result.Success = ofd.ShowDialog(null).Value;
            result.FileName = ofd.FileName;
            return result;
        }
    }
}
