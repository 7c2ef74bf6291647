/*
 * Contract for putting text onto the clipboard behind an interface.
 */
namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.Utilities
{
    public interface IClipboardHelper
    {
        void InsertText(string text);
    }
}
