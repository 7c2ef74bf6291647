using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.Utilities
{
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
