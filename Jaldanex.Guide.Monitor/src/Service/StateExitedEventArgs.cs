/*
 * Carries a StateExited message as event data, readable through a property that only the
 * constructor assigns.
 */
using System;
using Jaldanex.Guide.Monitor.Messages.StateMachine;

namespace Jaldanex.Guide.Monitor.Service
{
    public class StateExitedEventArgs : EventArgs
    {
        public StateExited StateExited { get; private set; }

        public StateExitedEventArgs(StateExited message)
        {
            StateExited = message;
        }
    }
}
