using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Ui.Docking;

namespace Jaldanex.Guide.Monitor.Ui.Logger.ViewModels
{
	/// <summary>
	/// ViewModel for the logger component view.
	/// </summary>
	public interface ILoggerComponentViewModel : IDockableComponentViewModel, IDisposable
	{
		/// <summary>
		/// Gets the command to clear the log.
		/// </summary>
		ICommand ClearLogCommand { get; }

		/// <summary>
		/// Command to toggle if new logs are displayed.
		/// </summary>
		ICommand ToggleLoggingCommand { get; }

		/// <summary>
		/// Command to copy all the items in the list to the clipboard.
		/// </summary>
		ICommand CopyAllLogCommand { get; }

		/// <summary>
		/// Filter options for the log.
		/// </summary>
		IEnumerable<IFilterItemViewModel> FilterItems { get; }

		/// <summary>
		/// Returns if new log messages are displayed.
		/// </summary>
		bool IsLoggingActive { get; }

		/// <summary>
		/// Properties that are bound in the view: contains the log entries of the logger.
		/// </summary>
		ICollectionView LogEntries { get; }
	}
}
