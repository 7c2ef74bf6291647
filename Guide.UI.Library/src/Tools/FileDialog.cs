/*
 * Wraps a CommonOpenFileDialog configured once at construction. Show runs it and maps its result
 * so that Ok stays Ok and any other result becomes Cancel. SelectedFileName reads the dialog's
 * FileName after Show has returned. Dispose releases the wrapped dialog, so each instance serves
 * one picker session.
 */
using System;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Jaldanex.Guide.Ui.Tools
{
    public class FileDialog : IFileDialog, IDisposable
    {
        private readonly CommonOpenFileDialog _dialog;

        public string SelectedFileName => _dialog.FileName;

        public FileDialog(string title, string path, bool isFolderPicker, bool isMultiselect, CommonFileDialogFilter filter)
        {
            _dialog = new CommonOpenFileDialog
            {
                IsFolderPicker = isFolderPicker,
                Title = title,
                InitialDirectory = path,
                Multiselect = isMultiselect
            };
            // The filter passed to the constructor is always added as the dialog's only filter.
            _dialog.Filters.Add(filter);
        }

        public FileDialogResult Show()
        {
            var result = _dialog.ShowDialog();
            return Convert(result);
        }

        private FileDialogResult Convert(CommonFileDialogResult result)
        {
            return result == CommonFileDialogResult.Ok ? FileDialogResult.Ok : FileDialogResult.Cancel;
        }

        public void Dispose()
        {
            _dialog.Dispose();
        }
    }
}
