/*
 * Request message with export number 112. It asks for a capture of the scene given by uint
 * SceneId, tagged with a byte RequestId.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

// See SCSiF documentation :
//    Guide - Monitor Communication Protocol

namespace Jaldanex.Guide.Monitor.Messages.Screenshot
{
    [MessageExport(112)]
    public class ScreenshotRequest : IRequest
    {
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        [SerializableProperty(2)]
        public uint SceneId { get; set; }

    }
}
