/*
 * Defines the pixel format codes as explicit numeric values, with 0xff as the value named unknown.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Service.ReportServiceClient;
using log4net;

namespace Jaldanex.Guide.Monitor.Service.RemoteFrameBufferServiceClient
{
 public enum GtfPixelFormat {
        PixelFormatUnknown = 0xff,
        PixelFormat2ByteRgb565 = 0x03,
        PixelFormat4ByteBgra8888 = 0x06,
        PixelFormat4ByteRgba8888 = 0x09
    };
}
