/*
 * Shows message boxes and file open and save dialogs for the monitor. Info, warning and error
 * calls all go through ShowDialog. ShowDialog shows an OK dialog through the window manager or,
 * when there is no window manager, logs the message with the matching severity. The file dialogs
 * return a FileSelectionResult holding the dialog's outcome and the chosen file name.
 */
using System.ComponentModel.Composition;
using Microsoft.Win32;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.Tools;

namespace Jaldanex.Guide.Monitor.Ui.Dialog
{
    public class FileSelectionResult
    {
        public bool Success { get; set; }
        public string FileName { get; set; }
    }

    /// <summary>
    /// NonShared gives every importer its own instance.
    /// </summary>
    [Export(typeof(IMonitorDialog)), PartCreationPolicy(CreationPolicy.NonShared) ]
    internal class MonitorDialog : IMonitorDialog
    {
        private readonly ILoggerService _loggerService;
        private readonly IWindowManager _windowManager;

        [ImportingConstructor]
        public MonitorDialog(ILoggerService loggerService, IWindowManager windowManager)
        {
            _loggerService = loggerService;
            _windowManager = windowManager;
        }

        public void ShowInfo(object sender, string title, string message)
        {
            ShowDialog(sender, title, message, Severity.Info, MessageType.Info);
        }

        public void ShowWarning(object sender, string title, string message)
        {
            ShowDialog(sender, title, message, Severity.Warning, MessageType.Warning);
        }

        public void ShowError(object sender, string title, string message)
        {
            ShowDialog(sender, title, message, Severity.Error, MessageType.Error);
        }

        public FileSelectionResult OpenFileDialog(string title, string filter)
        {
            FileSelectionResult result = new FileSelectionResult();

            var dialog = new OpenFileDialog
            {
                Title = title,
                Multiselect = false,
                Filter = filter
            };
            // ShowDialog returns a nullable bool; a null result counts as cancelled.
            bool dialogResult = dialog.ShowDialog() ?? false;

            result.Success = dialogResult;
            // The name is copied even when the dialog was cancelled, so callers should check
            // Success first.
            result.FileName = dialog.FileName;
            return result;
        }

        public FileSelectionResult SaveFileDialog(string title, string defaultFileName, string defaultFileFilter)
        {
            FileSelectionResult result = new FileSelectionResult();

            var dialog = new SaveFileDialog
            {
                FileName = defaultFileName,
                Title = title,
                Filter = defaultFileFilter
            };
            bool dialogResult = dialog.ShowDialog() ?? false;
            result.Success = dialogResult;
            result.FileName = dialog.FileName;

            return result;
        }

        private void ShowDialog(object sender, string title, string message, Severity severity, MessageType messageType)
        {
            if (_windowManager == null)
            {
                // The title is dropped on this path; only the message is logged, along with the
                // sender.
                _loggerService.LogMessage(sender, message, severity);

                return;
            }

            DialogUtils.ShowOkDialog(title, message, string.Empty, messageType, _windowManager);
        }
    }
}
