namespace Jaldanex.Guide.Monitor.Ui.Logger.ViewModels
{
	/// <summary>
	/// Interface that defines all the logentry needs.
	/// </summary>
	public interface ILogEntryViewModel
	{
		/// <summary>
		/// Gets the message that the logger logged.
		/// </summary>
		string Message { get; }

		/// <summary>
		/// Gets the sender of the log message.
		/// </summary>
		object Sender { get; }

		/// <summary>
		/// Gets the timestamp of the logger entry.
		/// </summary>
		string Timestamp { get; }
	}
}
