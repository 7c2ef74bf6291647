/*
 * Fetches a screenshot of one scene over the monitor connection and turns the reply into an
 * IScreenshot. GetScreenshotAsync sends a request and maps the known error codes of the reply to
 * ScreenshotCaptureException. Otherwise it hands the pixel data, width and height to the decoder.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Connection;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Messages.Screenshot;
using Jaldanex.Guide.Monitor.Service.Exceptions;
using Jaldanex.Guide.Monitor.Service.ScreenshotService.ScreenshotDecoder;
using Jaldanex.Guide.Monitor.Utilities;

namespace Jaldanex.Guide.Monitor.Service.ScreenshotService
{
    [Export(typeof(IScreenshotService))]
    internal class ScreenshotService : IScreenshotService
    {
        private readonly IConnectionService _connectionService;
        private readonly IScreenshotDecoder _screenshotDecoder;

        [ImportingConstructor]
        public ScreenshotService(IConnectionService connectionService, IScreenshotDecoder screenshotDecoder)
        {
            _connectionService = connectionService;
            _screenshotDecoder = screenshotDecoder;
        }

        public async Task<IScreenshot> GetScreenshotAsync(uint sceneId)
        {
            var request = new ScreenshotRequest() { SceneId = sceneId };

            ScreenshotResponse result = await _connectionService.GetResponseAsync<ScreenshotResponse>(request);
            // Any error code other than the three checked here goes on to decoding below.
            if (result.ErrorCode() == GtfScreenshotErrorCode.NoSuchSceneId)
            {
                throw new ScreenshotCaptureException($"SceneId [{sceneId}] not found!");
            }

            if (result.ErrorCode() == GtfScreenshotErrorCode.FrameBufferNotValid)
            {
                throw new ScreenshotCaptureException($"FrameBuffer not valid for sceneId [{sceneId}]");
            }

            if (result.ErrorCode() == GtfScreenshotErrorCode.FrameBufferNotEnabled)
            {
                throw new ScreenshotCaptureException($"RemoteFramebuffer not enabled for sceneId [{sceneId}]." +
                                                     $" Please enable it in used simulation configuration profile");
            }

            // The decoder throws ArgumentException if Data is shorter than Width*4*Height bytes,
            // so a short reply fails there.
            return CreateScreenshotFromResult(result);
        }

        /// <summary>
        /// SceneId and TimeStamp are taken from the response rather than from the requested id. The
        /// decoder rewrites the bytes of result.Data in place while it builds the bitmap.
        /// </summary>
        private IScreenshot CreateScreenshotFromResult(ScreenshotResponse result)
        {

            var screenshot = new Screenshot()
            {
                SceneId = result.SceneId,
                TimeStamp = result.TimeStamp,
                BitmapSource = _screenshotDecoder.DecodeBitmapSource(result.Data, result.Width, result.Height),
            };

            return screenshot;
            
        }
    }
}
