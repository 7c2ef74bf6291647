/*
 * Hands a received IRuntimeEvent to event handlers through a property set only by the constructor.
 */
using System;

namespace Jaldanex.Guide.Monitor.Service
{
    public class EventReceivedArgs : EventArgs
    {
        public IRuntimeEvent Event { get; private set; }

        public EventReceivedArgs(IRuntimeEvent runtimeEvent)
        {
            Event = runtimeEvent;
        }
    }
}
