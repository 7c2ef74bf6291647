/*
 * Trace record message with export number 160. It carries a channel, a raw uint severity, text and
 * a 64-bit system tick, and an extension maps the raw severity onto a named enum.
 */
using System;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Tracing
{
    [MessageExport(160)]
    public class TraceMessage : IMessage
    {
        [SerializableProperty(1)]
        public String ChannelName { get; set; }

        [SerializableProperty(2)]
        public uint Severity { get; set; }

        [SerializableProperty(3)]
        public String Data { get; set; }

        [SerializableProperty(4)]
        public ulong SystemTick { get; set; }
    }

    public static class TraceMessageExtensions
    {
        /// <summary>
        /// Enum.IsDefined accepts the uint because it matches the enum's underlying type. For
        /// example, Severity 4 gives Notice, while 9 is undefined and gives None, the same result
        /// as 0.
        /// </summary>
        public static TraceSeverity SeverityValue(this TraceMessage message)
        {
            return !Enum.IsDefined(typeof(TraceSeverity), message.Severity)
                ? TraceSeverity.None : (TraceSeverity) message.Severity;
        }

        public enum TraceSeverity : uint
        {
            None = 0,

            Fatal = 1,
            Error = 2,
            Warning = 3,
            Notice = 4,
            Info = 5,
            Debug = 6,
        }
    }
}
