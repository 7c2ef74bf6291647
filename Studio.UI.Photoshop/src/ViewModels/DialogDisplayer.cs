/*
 * Shows import and generation result dialogs built from an ImportProgressStatus. Each public
 * method takes the asset's file name and the status paths, fills them into a format string, and
 * hands the dialog to DialogUtils through the injected dispatcher. Plain result dialogs get a
 * single OK button, while the retry dialog gets a Retry action and a No action whose commands the
 * caller supplies. Nothing is kept between calls except the two injected services.
 */
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.Tools;
using Jaldanex.Guide.Utilities;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows.Input;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    [Export(typeof(IDialogDisplayer))]
    internal class DialogDisplayer : IDialogDisplayer
    {
        private readonly IDispatcher _dispatcher;
        private readonly IWindowManager _windowManager;


        [ImportingConstructor]
        public DialogDisplayer(IDispatcher dispatcher, IWindowManager windowManager)
        {
            _dispatcher = dispatcher;
            _windowManager = windowManager;
        }

        /// <summary>
        /// Format slots are {0} file name, {1} final resource folder and {2} log file; for an
        /// AssetFile of C:\p\a.psd, {0} becomes a.psd. Templates that use fewer slots, such as the
        /// no-images variants, simply ignore the extra arguments.
        /// </summary>
        public void ShowSuccessDialog(string title, string successMessage, ImportProgressStatus status)
        {
            string fileName = Path.GetFileName(status.AssetFile);
            ShowDialog(title,
                       string.Format(successMessage, fileName, status.FinalResourceFolder, status.LogFile),
                       MessageType.Info);
        }

        /// <summary>
        /// Failure templates get only two slots, {0} file name and {1} log file path, and the
        /// dialog is shown as an error.
        /// </summary>
        public void ShowFailureDialog(string title, string failMessage, ImportProgressStatus status)
        {
            string fileName = Path.GetFileName(status.AssetFile);
            ShowDialog(title, string.Format(failMessage, fileName, status.LogFile), MessageType.Error);
        }

        public void ShowWarningDialog(string title, ImportProgressStatus status)
        {
            ShowDialog(title,
                       string.Format(Resources.Dialog_Import_Success_With_Warnings_Content,
                                     status.FinalResourceFolder,
                                     status.LogFile),
                       MessageType.Warning);
        }

        /// <summary>
        /// The caller's defaultCommand runs when the user declines and retryCommand when they
        /// accept; the content is formatted with the file name and log file, like a failure
        /// message.
        /// </summary>
        public void ShowRetryDialog(string title,
                                    string content,
                                    ImportProgressStatus status,
                                    ICommand defaultCommand,
                                    ICommand retryCommand)
        {
            string fileName = Path.GetFileName(status.AssetFile);
            string description = string.Format(content, fileName, status.LogFile);
            IDialogActionViewModel[] actions = CreateActions(defaultCommand, retryCommand);
            _dispatcher.Invoke(() => { DialogUtils.ShowDialog(title, description, string.Empty, MessageType.Error, actions, _windowManager); });
        }

        private DefaultDialogActionViewModel CreateRetryAction(IWindowManager windowManager, ICommand command)
        {
            return new DefaultDialogActionViewModel(windowManager)
            {
                Content = Resources.Dialog_ButtonRetry,
                Command = command,
                IsDefault = true,
                IsCancel = false
            };
        }

        private static DefaultDialogActionViewModel CreateNoAction(IWindowManager windowManager,
                                                                   ICommand command)
        {
            return new DefaultDialogActionViewModel(windowManager)
            {
                Content = Resources.Dialog_ButtonNo,
                Command = command,
                IsDefault = false,
                IsCancel = true
            };
        }

        /// <summary>
        /// Retry comes first and is marked default, while No is marked cancel and carries the
        /// caller's defaultCommand, so the declining path is the one bound to cancel.
        /// </summary>
        private IDialogActionViewModel[] CreateActions(ICommand defaultCommand, ICommand retryCommand)
        {
            DefaultDialogActionViewModel noAction = CreateNoAction(_windowManager, defaultCommand);
            DefaultDialogActionViewModel retryAction = CreateRetryAction(_windowManager, retryCommand);
            return new IDialogActionViewModel[] {retryAction, noAction};
        }

        private void ShowDialog(string title, string description, MessageType type)
        {
            _dispatcher.Invoke(() => { DialogUtils.ShowOkDialog(title, description, string.Empty, type, _windowManager); });
        }
    }
}
