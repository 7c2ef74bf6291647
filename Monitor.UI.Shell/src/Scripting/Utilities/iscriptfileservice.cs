/*
 * Asks the user to pick a script file and returns the choice as a FileSelectionResult.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Monitor.Ui.DatapoolItems.ViewModels;
using Microsoft.Win32;

namespace Jaldanex.Guide.Monitor.Ui.Scripting.Utilities
{
	public interface IScriptFileService
	{
		FileSelectionResult GetFileFromUser();
	}
}
