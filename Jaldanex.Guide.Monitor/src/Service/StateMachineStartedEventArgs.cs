/*
 * Event data holding a received StateMachineStarted message, set once in the constructor and
 * read-only to callers.
 */
using System;
using Jaldanex.Guide.Monitor.Messages.StateMachine;

namespace Jaldanex.Guide.Monitor.Service
{
	public class StateMachineStartedEventArgs : EventArgs
	{
		public StateMachineStarted StateMachineStarted { get; private set; }

		public StateMachineStartedEventArgs(StateMachineStarted message)
		{
			StateMachineStarted = message;
		}
	}
}
