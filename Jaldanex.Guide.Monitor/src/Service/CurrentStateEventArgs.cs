/*
 * Carries a CurrentStateResponse message as event data, exposing it through a property that only
 * the constructor assigns.
 */
using System;
using Jaldanex.Guide.Monitor.Messages.StateMachine;

namespace Jaldanex.Guide.Monitor.Service
{
    public class CurrentStateEventArgs : EventArgs
    {
        public CurrentStateResponse CurrentState { get; private set; }

        public CurrentStateEventArgs(CurrentStateResponse message)
        {
            CurrentState = message;
        }
    }
}
