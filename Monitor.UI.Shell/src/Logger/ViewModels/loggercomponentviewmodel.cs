using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Windows.Data;
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Ui.Logger.Utilities;
using Jaldanex.Guide.Monitor.Ui.Logger.ViewModels;
using Prism.Commands;
using Prism.Mvvm;

namespace Jaldanex.Guide.Monitor.Ui.Logger.ViewModels
{
	/// <summary>
	/// ViewModel for the logger component view.
	/// </summary>
	public class LoggerComponentViewModel : BindableBase, ILoggerComponentViewModel
	{
		private readonly DelegateCommand _toggleLoggingCommand;
		private readonly DelegateCommand _clearLogCommand;
		private readonly object _logLock = new object();

		private readonly IUiDispatcher _uiDispatcher;
		private readonly ILoggerService _loggerService;
		private readonly IClipboardHelper _clipboardHelper;
		private readonly ObservableCollection<ILogEntryViewModel> _logEntriesCollection;
		private readonly DelegateCommand _copyAllLogCommand;
		private bool _canToggleLogging = true;
		private bool _isLoggingActive;

		#region IDockableComponentViewModel Properties

		/// <summary>
		/// Gets the command to clear the log.
		/// </summary>
		public ICommand ClearLogCommand { get; private set; }

		/// <summary>
		/// Command to toggle if new logs are displayed.
		/// </summary>
		public ICommand ToggleLoggingCommand { get; private set; }

		/// <summary>
		/// Command to copy all the items in the list to the clipboard.
		/// </summary>
		public ICommand CopyAllLogCommand { get; private set; }

		/// <summary>
		/// Filter options for the log.
		/// </summary>
		public IEnumerable<IFilterItemViewModel> FilterItems { get; private set; }

		/// <summary>
		/// Returns if new log messages are displayed.
		/// </summary>
		public bool IsLoggingActive
		{
			get { return _isLoggingActive; }
			internal set
			{
				_isLoggingActive = value;
				OnPropertyChanged(() => IsLoggingActive);
			}
		}

		/// <summary>
		/// Properties that are bound in the view: contains the log entries of the logger.
		/// </summary>
		public ICollectionView LogEntries { get; private set; }

		#endregion

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="LoggerComponentViewModel"/> class.
		/// </summary>
		/// <param name="loggerService">The logger service.</param>
		/// <param name="clipboardHelper">The clipboard helper.</param>
		/// <param name="uiDispatcher">Dispatcher of the UI</param>
		/// <param name="collectionSynchronizer">Synchronizer to access the log entries from other threads.</param>
		public LoggerComponentViewModel(ILoggerService loggerService, IClipboardHelper clipboardHelper, IUiDispatcher uiDispatcher, ICollectionSynchronizer collectionSynchronizer)
		{
			_uiDispatcher = uiDispatcher;
			_clipboardHelper = clipboardHelper;
			_logEntriesCollection = new ObservableCollection<ILogEntryViewModel>();
			collectionSynchronizer.SetUiSynchronizationFor(_logEntriesCollection, _logLock);
			LogEntries = CollectionViewSource.GetDefaultView(_logEntriesCollection);
			_loggerService = loggerService;
			loggerService.Log += OnLog;
			_clearLogCommand = new DelegateCommand(ClearLog, CanClearLog);
			ClearLogCommand = _clearLogCommand;
			_toggleLoggingCommand = new DelegateCommand(ToggleLogging, CanToggleLogging);
			ToggleLoggingCommand = _toggleLoggingCommand;
			_copyAllLogCommand = new DelegateCommand(CopyAllLogs, CanCopyAllLogs);
			CopyAllLogCommand = _copyAllLogCommand;

			IsLoggingActive = true;
		}

		#endregion

		#region Event Handling

		/// <summary>
		/// Called when someone has logged something.
		/// </summary>
		/// <param name="sender">The sender of the message.</param>
		/// <param name="message">The message content that was logged.</param>
		private void OnLog(object sender, string message)
		{
			if (IsLoggingActive)
			{
				lock (_logLock)
				{
					_logEntriesCollection.Add(CreateLogEntryViewModel(sender, message));
				}
			}

			UpdateCommandStates();
		}

		private void UpdateCommandStates()
		{
			_clearLogCommand.RaiseCanExecuteChanged();
			_copyAllLogCommand.RaiseCanExecuteChanged();
		}

		#endregion

		#region Creation of logger entries

		private LogEntryViewModel CreateLogEntryViewModel(object sender, string message)
		{
			var content = string.Format("{0}", message);
			return new LogEntryViewModel(sender, content);
		}

		#endregion

		#region ToggleLogging

		/// <summary>
		/// Toggles showing new entries in the log.
		/// </summary>
		private void ToggleLogging()
		{
			_canToggleLogging = false;
			_uiDispatcher.Invoke(() =>
			{
				_canToggleLogging = true;
				_toggleLoggingCommand.RaiseCanExecuteChanged();
				IsLoggingActive = !IsLoggingActive;
			});
		}

		/// <summary>
		/// Gets if the user can toggle new log entries right now.
		/// </summary>
		/// <returns>True if the user can toggle new log entries. False otherwise.</returns>
		private bool CanToggleLogging()
		{
			return _canToggleLogging;
		}

		#endregion //ToggleLogging

		#region ClearCommand

		/// <summary>
		/// Clear the log window.
		/// </summary>
		private void ClearLog()
		{
			lock (_logLock)
			{
				_logEntriesCollection.Clear();
			}
			UpdateCommandStates();
		}

		/// <summary>
		/// Gets if the user can clear the log window right now.
		/// </summary>
		/// <returns>True if log window can be cleared. False otherwise.</returns>
		private bool CanClearLog()
		{
			return _logEntriesCollection.Count > 0;
		}


		private bool CanCopyAllLogs()
		{
			return _logEntriesCollection.Count > 0;
		}

		private void CopyAllLogs()
		{
			var sb = new StringBuilder();
			lock (_logLock)
			{
				foreach (var logEntryViewModel in _logEntriesCollection)
				{
					sb.AppendLine("[" + logEntryViewModel.Timestamp + "] " +
								  logEntryViewModel.Message);
				}
			}

			_clipboardHelper.InsertText(sb.ToString().TrimEnd());
		}

		#endregion //ClearCommand

		#region IDisposable Support

		public void Dispose()
		{
			_loggerService.Log -= OnLog;
		}

		#endregion  //IDisposible

	}

}
