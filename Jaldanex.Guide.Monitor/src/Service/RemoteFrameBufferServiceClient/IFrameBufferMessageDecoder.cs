/*
 * Declares how frame buffer data is decoded from a GTF reader: a message is decoded first, and
 * that message is passed back in with the reader to produce a bitmap; widget info has its own
 * decode call.
 */
using System.Windows.Media.Imaging;
using Jaldanex.Guide.Monitor.Connection.Protocols;

namespace Jaldanex.Guide.Monitor.Service.RemoteFrameBufferServiceClient
{
    public interface IFrameBufferMessageDecoder
    {
        FrameBufferMessage DecodeFrameBufferMessage(IGtfReader reader);
        BitmapSource DecodeBitmapSource(IGtfReader reader, FrameBufferMessage frameBufferMessage);
        void DecodeWidgetInfo(IGtfReader reader);
    }
}
