/*
 * Response message with export number 113. It returns a 16-bit ErrorCode, the scene id, a 16-bit
 * height and width, a uint timestamp and the raw image bytes.
 */
using System;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.Screenshot
{
    [MessageExport(113)]
    public class ScreenshotResponse : IResponse
    {
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        [SerializableProperty(2)]
        public UInt16 ErrorCode { get; set; }

        [SerializableProperty(3)]
        public uint SceneId { get; set; }

        /// <summary>
        /// Height and Width are UInt16, so each dimension is limited to 65535.
        /// </summary>
        [SerializableProperty(4)]
        public UInt16 Height { get; set; }

        [SerializableProperty(5)]
        public UInt16 Width { get; set; }

        [SerializableProperty(6)]
        public uint TimeStamp { get; set; }

        [SerializableProperty(7)]
        public Byte[] Data { get; set; }
    }
}
