/*
 * Message with export number 47. It is neither a request nor a response, and it carries one flag
 * together with a list of datapool item ids given as strings.
 */
using System;
using System.Collections.Generic;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

// See SCSiF documentation :
//    Guide - Monitor Communication Protocol

namespace Jaldanex.Guide.Monitor.Messages.Datapool
{
    [MessageExport(47)]
    public class ObserveItems : IMessage
    {
        /// <summary>
        /// Observe is a single flag that applies to the whole Items list in this message.
        /// </summary>
        [SerializableProperty(1)]
        public Boolean Observe { get; set; }

        [SerializableArrayProperty(2, typeof(Int32))]
        public List<String> Items { get; set; }
    }
}
