/*
 * Disposable file dialog: Show returns the outcome, and SelectedFileName holds the chosen file.
 */
using System;

namespace Jaldanex.Guide.Ui.Tools
{
    public interface IFileDialog : IDisposable
    {
        FileDialogResult Show();

        string SelectedFileName { get; }
    }
}
