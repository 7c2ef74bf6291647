using System;
using Jaldanex.Guide.Monitor.Scripting.Output;

namespace Jaldanex.Guide.Monitor.Ui.Scripting.ViewModels
{
	/// <summary>
	/// The central interface of MessageLogged and ClearMessages event.
	/// This interface is extended by AddIns to log messages into the
	/// Scripting window
	/// </summary>
	public interface IMessageLogged
	{
		/// <summary>
		/// Raised when a new message is logged.
		/// Subscribed by the <see cref="IScriptingComponentView"/> to print the message
		/// </summary>
		event EventHandler<MessageLoggedArgs> MessageLogged;

		/// <summary>
		/// Raised when a messages must be cleared. Can be raised by the <see cref="IScriptingComponentViewModel"/>
		/// Subscribed to print the message.
		/// </summary>
		event EventHandler<EventArgs> ClearMessages;
	}
}
