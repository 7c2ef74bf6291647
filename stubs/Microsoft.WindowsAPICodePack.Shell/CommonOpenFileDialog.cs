// Stand-in for the Windows API Code Pack (Microsoft.WindowsAPICodePack.Dialogs): an open-file
// dialog that hands on to WPF's Microsoft.Win32.OpenFileDialog.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        Ok = 1,
        Cancel = 2
    }

    public class CommonFileDialogFilter
    {
        public CommonFileDialogFilter(string displayName, string extensionList)
        {
            DisplayName = displayName;
            // The list is split at commas and semicolons; "jpg", ".jpg" and "*.jpg" all mean *.jpg.
            Extensions = (extensionList ?? string.Empty)
                .Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(e => e.Trim().TrimStart('*').TrimStart('.'))
                .Where(e => e.Length > 0)
                .ToList();
        }

        public string DisplayName { get; set; }

        public IList<string> Extensions { get; }

        // The Win32 filter pair, e.g. "Images (*.jpg;*.png)|*.jpg;*.png".
        internal string ToWin32Filter()
        {
            string patterns = Extensions.Count == 0 ? "*.*" : string.Join(";", Extensions.Select(e => "*." + e));
            return $"{DisplayName} ({patterns})|{patterns}";
        }
    }

    public class CommonOpenFileDialog : IDisposable
    {
        // A folder picker shows the file dialog without the existence check and takes the folder
        // of the name the user confirms.
        private const string FolderSelectionName = "Folder Selection";

        public string Title { get; set; }

        public string InitialDirectory { get; set; }

        public bool IsFolderPicker { get; set; }

        public bool Multiselect { get; set; }

        public Collection<CommonFileDialogFilter> Filters { get; } = new Collection<CommonFileDialogFilter>();

        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            var dialog = new OpenFileDialog
            {
                Title = Title ?? string.Empty,
                InitialDirectory = InitialDirectory ?? string.Empty,
                Multiselect = Multiselect && !IsFolderPicker
            };
            if (IsFolderPicker)
            {
                dialog.CheckFileExists = false;
                dialog.ValidateNames = false;
                dialog.FileName = FolderSelectionName;
            }
            else if (Filters.Count > 0)
            {
                dialog.Filter = string.Join("|", Filters.Where(f => f != null).Select(f => f.ToWin32Filter()));
            }

            if (dialog.ShowDialog() != true)
            {
                return CommonFileDialogResult.Cancel;
            }
            FileName = IsFolderPicker ? Path.GetDirectoryName(dialog.FileName) : dialog.FileName;
            return CommonFileDialogResult.Ok;
        }

        public void Dispose()
        {
        }
    }
}
