using System.ComponentModel.Composition;

using Jaldanex.Guide.Monitor.Ui.Logger.ViewModels;

namespace Jaldanex.Guide.Monitor.Ui.Logger.Utilities
{
    /// <summary>
    /// Interface for <see cref="ClipboardHelper" />.
    /// </summary>
    [InheritedExport(typeof(IClipboardHelper))]
    public interface IClipboardHelper
    {
        /// <summary>
        /// Inserts a datapool log message.
        /// </summary>
        /// <param name="text">Text to insert.</param>
        void InsertText(string text);
    }

    /// <summary>
    /// MVVM conformant helper class to insert text into the clipboard.
    /// </summary>
    [Export(typeof(IClipboardHelper))]
    public class ClipboardHelper : IClipboardHelper
    {
        /// <summary>
        /// Inserts a datapool log message.
        /// </summary>
        /// <param name="text">Text to insert.</param>
        public void InsertText(string text)
        {
            System.Windows.Clipboard.SetText(text);
        }
    }
}
