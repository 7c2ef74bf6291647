/*
 * Declares a client that captures a scene's screenshot to an image path asynchronously with
 * cancellation, reports progress through SendMessage, and disconnects.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Jaldanex.Guide.Monitor.Service.RemoteFrameBufferServiceClient
{
    public interface IRemoteFrameBufferServiceClient
    {
        event EventHandler<ScreenshotLogEventArgs> SendMessage;
        Task CaptureScreenshot(int sceneId, string imagePath, CancellationToken token);
        void Disconnect();
    }
}
