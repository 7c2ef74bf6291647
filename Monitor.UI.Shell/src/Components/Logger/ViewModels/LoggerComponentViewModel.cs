/*
 * Turns logger service callbacks into entries of a bounded log queue and exposes them to the
 * logger panel as a filtered collection view. OnLog builds an entry with a category resolved from
 * the sender and enqueues it while logging is active. Per-category filter view models, created
 * once from the category provider, decide through LogEntryFilter which entries the view shows.
 * Commands pause logging, clear the queue, toggle auto-scroll and copy visible or selected entries
 * to the clipboard in one text format. When the queue reports its limit, a warning toast is
 * suppressed while a flag is set, and Dispose detaches from the logger service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Service.TraceService;
using Jaldanex.Guide.Monitor.Ui.Common.Trace;
using Jaldanex.Guide.Monitor.Ui.Components.Logger.LoggerCategoryProvider;
using Jaldanex.Guide.Monitor.Ui.Components.Logger.Utilities;
using Jaldanex.Guide.Monitor.Ui.Docking;
using Jaldanex.Guide.Ui.Controller;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Prism.Commands;
using Severity = Jaldanex.Guide.Monitor.Service.Severity;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.ViewModels
{
    internal class LoggerComponentViewModel : ViewModel, ILoggerComponentViewModel
    {
        private readonly DelegateCommand _toggleLoggingCommand;
        private readonly DelegateCommand _clearLogCommand;
        private readonly DelegateCommand _copyAllLogCommand;
        private readonly DelegateCommand _toggleAutoScrollCommand;
        private readonly DelegateCommand<IEnumerable<object>> _copyMessageCommand;
        private readonly IUiDispatcher _uiDispatcher;
        private readonly ITimerScheduler _timerScheduler;
        private readonly IClipboardHelper _clipboardHelper;
        private readonly ILoggerService _loggerService;
        private readonly ILoggerCategoryProvider _loggerCategoryProvider;
        private readonly IDateTimeProvider _dateTimeProvider;
        private readonly ILogQueue<ILogEntryViewModel> _logQueue;

        /// <summary>
        /// Gate read by CanToggleLogging; ToggleLogging sets it to false and its dispatcher
        /// callback sets it back to true.
        /// </summary>
        private bool _canToggleLogging = true;
        private bool _isLoggingActive;
        private bool _isAutoScrollEnabled;
        /// <summary>
        /// Suppresses repeated limit toasts; it is set once a toast is shown and cleared by the
        /// timer handler registered in the constructor.
        /// </summary>
        private bool _toastIsShown;

        public ICommand ClearLogCommand
        {
            get { return _clearLogCommand; }
        }

        public ICommand ToggleLoggingCommand
        {
            get { return _toggleLoggingCommand; }
        }

        public ICommand CopyAllLogCommand
        {
            get { return _copyAllLogCommand; }
        }

        public ICommand ToggleAutoScrollCommand
        {
            get { return _toggleAutoScrollCommand; }
        }

        public ICommand CopyMessageCommand
        {
            get { return _copyMessageCommand; }
        }

        public string AutoScrollToolTip => IsAutoScrollEnabled ? Resources.Logger_Disable_Autoscrolling : Resources.Logger_Enable_Autoscrolling;

        public bool IsLoggingActive
        {
            get => _isLoggingActive;
            internal set 
            {
                _isLoggingActive = value;
                OnPropertyChanged(() => IsLoggingActive);
            }
        }

        public bool IsAutoScrollEnabled
        {
            get => _isAutoScrollEnabled;
            set
            {
                _isAutoScrollEnabled = value;
                OnPropertyChanged(() => IsAutoScrollEnabled);
                // The tool tip text is derived from this flag, so its binding must be told it
                // changed too.
                OnPropertyChanged(() => AutoScrollToolTip);
            }
        }
        
        public ICollectionView LogEntries => _logQueue.Logs;

        public IEnumerable<LogEntryFilterViewModel> CategoryFilters { get; set; }

        public LoggerComponentViewModel(
            ILoggerService loggerService,
            ILogQueue<ILogEntryViewModel> logQueue,
            ITraceService traceService,
            IClipboardHelper clipboardHelper,
            IUiDispatcher uiDispatcher,
            ITimerScheduler timerScheduler,
            ILoggerCategoryProvider loggerCategoryProvider, IDateTimeProvider dateTimeProvider)
        {
            _uiDispatcher = uiDispatcher;
            _timerScheduler = timerScheduler;
            _clipboardHelper = clipboardHelper;
            _loggerCategoryProvider = loggerCategoryProvider;
            _dateTimeProvider = dateTimeProvider;
            _loggerService = loggerService;
            _logQueue = logQueue;

            _clearLogCommand = new DelegateCommand(ClearLog);
            _toggleLoggingCommand = new DelegateCommand(ToggleLogging, CanToggleLogging);
            _copyAllLogCommand = new DelegateCommand(CopyAllLogs);
            _toggleAutoScrollCommand = new DelegateCommand(ToggleAutoScroll);
            _copyMessageCommand = new DelegateCommand<IEnumerable<object>>(CopyMessages);
            
            // The filters are materialized with ToList because CreateFilterViewModels is a lazy
            // iterator: enumerating it again would build new filter objects and lose their
            // IsSelected state. They must exist before the filter is assigned, since
            // LogEntryFilter reads them.
            CategoryFilters = CreateFilterViewModels().OrderBy(x => x.Order).ToList();
            LogEntries.Filter = LogEntryFilter;

            IsLoggingActive = true;
            // Set through the field, so no change notification is raised during construction.
            _isAutoScrollEnabled = true;
            _logQueue.LimitReached += (o, e) => ShowLimitToast();
            // After Start, the timer clears the flag every 15000 ms, so a later limit hit can show
            // a new toast.
            _timerScheduler.SetHandler(15000, () => _toastIsShown = false);

            _loggerService.Log += OnLog;

            traceService.EnableTraces();
        }

        private void ShowLimitToast()
        {
            if (_toastIsShown) return;

            // Without a main window view model or a notifier, nothing is shown and the timer is
            // not started, so the next limit hit tries again.
            var mainWindowViewModel = Parent.FindTypedViewModel<IMainWindowViewModel>();
            if (mainWindowViewModel?.ToastNotifier is { } notifier)
            {
                // The toast is shown on the UI thread, and the flag is set there only after the
                // toast was shown.
                _uiDispatcher.InvokeAsync((() =>
                {
                    var toastDetails = new ToastNotification
                    {
                        Header = Resources.LoggerViewTitle, Content = Resources.Logger_LogLimit_Reached,
                        Priority = ToastNotificationPriority.Warning
                    };
                    notifier.Show(toastDetails);
                    _toastIsShown = true;
                }));

                _timerScheduler.Start();
            }
        }

        private void CopyMessages(IEnumerable<object>? logEntries)
        {
            var entries = logEntries?.ToList();
            var builder = new StringBuilder();
            if (entries != null && entries.Count > 0)
            {
                // Entries are ordered by timestamp, so the copied text is chronological whatever
                // order the rows were selected in.
                var viewModels = entries.Select(entry => entry as LogEntryViewModel).OrderBy(viewModel => viewModel?.Timestamp);
                foreach (var viewModel in viewModels)
                {
                    builder.AppendLine(CreateStyledMessage(viewModel));
                }
            }

            // TrimEnd drops the line break left by the last AppendLine; a null or empty selection
            // inserts an empty string.
            _clipboardHelper.InsertText(builder.ToString().TrimEnd());
        }

        private void ToggleAutoScroll()
        {
            IsAutoScrollEnabled = !_isAutoScrollEnabled;
        }

        private bool LogEntryFilter(object entry)
        {
            var logEntryViewModel = entry as ILogEntryViewModel;
            // Filters are matched by the runtime type of the category, not by equality. An entry
            // whose category type has no filter, or an object that is not an ILogEntryViewModel,
            // stays visible through the fallback to true.
            var selectedFilterForEntry = CategoryFilters.FirstOrDefault(item => logEntryViewModel != null && item.LoggerCategory.GetType() ==logEntryViewModel.Category.GetType());
             return selectedFilterForEntry?.IsSelected ?? true;
        }

        private void ToggleFilter()
        {
            // Bound to every filter's command, so a changed check box reapplies LogEntryFilter to
            // all entries.
            LogEntries.Refresh();
        }

        private IEnumerable<LogEntryFilterViewModel> CreateFilterViewModels()
        {
            var loggerCategories = _loggerCategoryProvider.GetAllCategories();
            foreach (var loggerCategory in loggerCategories)
            {
                yield return new LogEntryFilterViewModel(new DelegateCommand(ToggleFilter), loggerCategory);
            }
        }

        private void OnLog(object? sender, string? message, Severity severity)
        {
            // While logging is paused, messages are dropped rather than buffered, so nothing
            // logged in that time appears later.
            if (!IsLoggingActive)
            {
                return;
            }
            var viewModel = CreateLogEntryViewModel(sender, message, severity);
            _logQueue.Enqueue(viewModel);
        }

        private LogEntryViewModel CreateLogEntryViewModel(object? sender, string? message, Severity logSeverity)
        {
            var loggerCategory = _loggerCategoryProvider.GetLoggerCategory(sender);

            // A null message is stored as an empty string.
            return new LogEntryViewModel(message ?? "", loggerCategory, logSeverity, _dateTimeProvider);
        }

        private void ToggleLogging()
        {
            // CanToggleLogging returns false until the dispatcher runs the callback below, which
            // reopens the gate, makes the command re-query CanExecute and flips the logging state.
            _canToggleLogging = false;
            _uiDispatcher.Invoke(() =>
            {
                _canToggleLogging = true;
                _toggleLoggingCommand.RaiseCanExecuteChanged();
                IsLoggingActive = !IsLoggingActive;
            });
        }

        private bool CanToggleLogging()
        {
            return _canToggleLogging;
        }

        private void ClearLog()
        {
            _logQueue.Clear();
        }

        private void CopyAllLogs()
        {
            var builder = new StringBuilder();

            // Enumerating the view yields only entries that pass LogEntryFilter, in the view's
            // order.
            var items = LogEntries.Cast<ILogEntryViewModel>();
            foreach (ILogEntryViewModel entry in items)
            {
                builder.AppendLine(CreateStyledMessage(entry));
            }
            _clipboardHelper.InsertText(builder.ToString().TrimEnd());
        }

        public void Dispose()
        {
            // Unsubscribing first keeps new entries from arriving while the queue is cleared.
            _loggerService.Log -= OnLog;
            ClearLog();
        }

        private static string CreateStyledMessage(ILogEntryViewModel logEntry)
        {
            // Produces lines of the form [timestamp] [SEVERITY] message, with the severity's enum
            // name upper-cased and the timestamp in its default string form.
            return $"[{logEntry.Timestamp}] [{logEntry.LogSeverity.ToString().ToUpper()}] {logEntry.Message}";
        }
    }
}
