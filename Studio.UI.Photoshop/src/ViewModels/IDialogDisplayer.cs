/*
 * Declares the four dialogs used to report an import outcome; only the retry dialog receives
 * commands, which let the caller learn whether to repeat the import.
 */
using System.Windows.Input;

namespace Jaldanex.Guide.Studio.Photoshop.ViewModels
{
    internal interface IDialogDisplayer
    {
        void ShowSuccessDialog(string title, string successMessage, ImportProgressStatus status);
        void ShowFailureDialog(string title, string failMessage, ImportProgressStatus status);
        void ShowWarningDialog(string title, ImportProgressStatus status);
        void ShowRetryDialog(string title, string content, ImportProgressStatus status, ICommand defaultCommand, ICommand retryCommand);
    }
}
