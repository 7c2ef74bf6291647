/*
 * Wraps a State as event data; the State property has a public setter, so handlers can replace it.
 */
using System;
using Jaldanex.Guide.Monitor.Model;

namespace Jaldanex.Guide.Monitor.Service
{
    public class CurrentRuntimeStateMachineStateEventArgs : EventArgs
    {
        public State State { get; set; }

        public CurrentRuntimeStateMachineStateEventArgs(State state)
        {
            State = state;
        }
    }
}
