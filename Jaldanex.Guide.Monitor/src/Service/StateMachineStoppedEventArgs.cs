/*
 * Event data holding a received StateMachineStopped message, set once in the constructor and
 * read-only to callers.
 */
using System;
using Jaldanex.Guide.Monitor.Messages.StateMachine;

namespace Jaldanex.Guide.Monitor.Service
{
	public class StateMachineStoppedEventArgs : EventArgs
	{
		public StateMachineStopped StateMachineStopped { get; private set; }

		public StateMachineStoppedEventArgs(StateMachineStopped message)
		{
			StateMachineStopped = message;
		}
	}
}
