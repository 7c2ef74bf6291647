using Jaldanex.Guide.Monitor.Ui.Logger.ViewModels;

namespace Jaldanex.Guide.Monitor.Ui.Logger.ViewModels
{
	/// <summary>
	/// Displays one log entry including the sender, message content and timestamp.
	/// </summary>
	public class LogEntryViewModel : ILogEntryViewModel
	{
		#region Properties

		/// <summary>
		/// The message of this log entry.
		/// </summary>
		public string Message { get; private set; }

		/// <summary>
		/// The sender of this log entry.
		/// </summary>
		public object Sender { get; private set; }

		/// <summary>
		/// The timestamp of this log entry.
		/// </summary>
		public string Timestamp { get; private set; }

		#endregion

		#region Ctor

		public LogEntryViewModel(object sender, string message)
		{
			Message = message;
			Sender = sender;

			Timestamp = System.DateTime.Now.ToString("HH:mm:ss.fff");
		}

		#endregion
	}
}
