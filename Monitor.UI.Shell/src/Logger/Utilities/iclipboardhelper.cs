namespace Jaldanex.Guide.Monitor.Ui.Logger.Utilities
{
	/// <summary>
	/// Interface helps with using the clipboard.
	/// </summary>
	public interface IClipboardHelper
	{
		/// <summary>
		/// Inserts the given text into the clipboard.
		/// </summary>
		/// <param name="text">The text that must be into the clipboard.</param>
		void InsertText(string text);
	}
}
