/*
 * Provides a MEF-exported factory that builds open-file dialogs with a single filter.
 * FileDialogFilter is an immutable pair of a display name and a pattern list. CreateOpenFileDialog
 * converts that pair into a Windows API Code Pack CommonFileDialogFilter and passes it to
 * FileDialog together with the title and starting path. Each dialog gets exactly one filter.
 */
using System.ComponentModel.Composition;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Jaldanex.Guide.Ui.Tools
{
    /// <summary>
    /// Filter entry for file dialog managers.
    /// </summary>
    public class FileDialogFilter
    {
        /// <summary>
        /// Display name of the filter.
        /// </summary>
        /// <example>
        /// This string is displayed to the user in the file dialog to make it easier to identify the file type.
        /// Suppose the actual filter is <c>(*.jpg, *.bmp, *.png)</c>, then the display name displayed to the user might
        /// be Image Files.
        /// </example>
        public string DisplayName { get; }

        /// <summary>
        /// Criteria for file types in the current group.
        /// </summary>
        /// <example>
        /// This string restricts the user's file selection to certain types. Filters cannot
        /// contain any illegal filename or path characters such as ? or |. This string should not
        /// contain spaces, except as separators in the extension list. Note that you can also use the
        /// wildcard character * to specify an extension filter.
        /// Examples: .jpg;.bmp;.png
        /// 
        /// Requirement Windows Vista
        /// </example>
        public string Filter { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileDialogFilter"/> class.
        /// </summary>
        /// <param name="displayName">Display name of the filter.</param>
        /// <param name="filter">Filter criteria.</param>
        public FileDialogFilter(string displayName, string filter)
        {
            // Both values are stored as given, without validation, and are checked only when the
            // Code Pack filter is built.
            DisplayName = displayName;
            Filter = filter;
        }
    }

    /// <summary>
    /// The Export attribute makes MEF supply this class wherever IFileDialogManager is imported.
    /// </summary>
    [Export(typeof(IFileDialogManager))]
    public class FileDialogManager : IFileDialogManager
    {
        #region Implementation of IFileDialogManager

        public IFileDialog CreateOpenFileDialog(string title, string path, FileDialogFilter filter)
        {
            // A null filter throws here, because the conversion reads its properties directly.
            var commonFilter = CreateFileDialogFilter(filter);
            var dialog = new FileDialog(title, path, false, false, commonFilter);
            return dialog;
        }

        #endregion

        private CommonFileDialogFilter CreateFileDialogFilter(FileDialogFilter filter)
        {
            // The display name and pattern string are handed over unchanged, so the Code Pack
            // filter's rules for patterns apply to Filter.
            return new CommonFileDialogFilter(filter.DisplayName, filter.Filter);
        }
    }
}
