using System;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Connection.Protocols.Attributes
{
    /// <summary>
    ///     Exports a message class as <see cref="IMessage" /> under its protocol id.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class MessageExportAttribute : ExportAttribute, IMessageMetadata
    {
        public MessageExportAttribute(byte messageId) : base(typeof(IMessage))
        {
            MessageId = messageId;
        }

        public byte MessageId { get; }
    }
}
