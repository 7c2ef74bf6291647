/*
 * Carries a StateEntered message as event data, readable through a property that only the
 * constructor assigns.
 */
using System;
using Jaldanex.Guide.Monitor.Messages.StateMachine;

namespace Jaldanex.Guide.Monitor.Service
{
    public class StateEnteredEventArgs : EventArgs
    {
        public StateEntered StateEntered { get; private set; }

        public StateEnteredEventArgs(StateEntered message)
        {
            StateEntered = message;
        }
    }
}
