using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Ui.Docking;
using Jaldanex.Guide.Monitor.Ui.Scripting.Utilities;

namespace Jaldanex.Guide.Monitor.Ui.Scripting.ViewModels
{
	/// <summary>
	/// Interface for the Scripting Component Viewmodel -> Have a look at
	/// <see cref="ScriptingComponentViewModel"/> for details on the implementation.
	/// </summary>
	public interface IScriptingComponentViewModel : IDockableComponentViewModel, IDisposable
	{
		/// <summary>
		/// Handles a request to execute or stop the selected script.
		/// </summary>
		ICommand StartStopScriptCommand { get; }

		/// <summary>
		/// Used to select a script file from the file system. Loads the
		/// script file and sets the loaded script as text into the script
		/// text box.
		/// </summary>
		ICommand SelectScriptFileCommand { get; }

		/// <summary>
		/// Used in case of selection change of the script to execute
		/// </summary>
		ICommand ScriptSelectionChangedCommand { get; }

		/// <summary>
		/// Gets or sets a number of methods to be invoked.
		/// </summary>
		ObservableCollection<ScriptMethodViewModel> ScriptMembers { get; }

		/// <summary>
		/// Gets or sets a value that represents whether a script is currently running or not.
		/// </summary>
		bool IsScriptRunning { get; }
	}
}
