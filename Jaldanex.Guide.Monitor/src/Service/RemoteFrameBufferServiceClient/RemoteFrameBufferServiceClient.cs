/*
 * Captures one screenshot from a remote frame-buffer service and reports progress as text through
 * the SendMessage event. CaptureScreenshot connects a client to the connection service's host and
 * port, then sends a length-prefixed, null-terminated service identifier and waits for a 32-bit
 * reply. It then writes an activate byte, reads one frame per state machine in the model, writes a
 * deactivate byte, and saves the frame whose scene id matches. While a capture runs, messages from
 * the screenshot saving utility are forwarded through the same event. Failures become
 * TaskCanceledException when the token is cancelled and ScreenshotCaptureException otherwise, and
 * the finally block always disconnects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

using Jaldanex.Guide.ExceptionHandler;
using Jaldanex.Guide.Monitor.Connection;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Messages;
using Jaldanex.Guide.Monitor.Service.Exceptions;
using Jaldanex.Guide.Monitor.Utilities;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Monitor.Service.RemoteFrameBufferServiceClient
{
    [Export(typeof(IRemoteFrameBufferServiceClient))]
    public class RemoteFrameBufferServiceClient : IRemoteFrameBufferServiceClient
    {
        /// <summary>
        /// Raised with status texts: RaiseMessage passes this instance as sender, while
        /// OnMessageReceived passes the saving utility's original sender through.
        /// </summary>
        public event EventHandler<ScreenshotLogEventArgs> SendMessage;
        private readonly IClient _client;
        private readonly IConnectionService _connectionService;
        private readonly IBinaryFormatProvider _binaryFormatProvider;
        private readonly IExceptionHandler _exceptionHandler;
        private readonly IFrameBufferMessageDecoder _frameBufferMessageDecoder;
        private readonly IScreenshotSavingUtility _screenshotSavingUtility;
        private readonly IModelService _modelService;

        /// <summary>
        /// Written as a single byte to the open stream to start frame delivery;
        /// DEACTIVATE_LIVESCENE stops it after the frames are read.
        /// </summary>
        private static readonly byte ACTIVATE_LIVESCENE = 0;
        private static readonly byte DEACTIVATE_LIVESCENE = 1;

        /// <summary>
        /// A "\0" is appended before encoding, so the handshake sends 25 characters plus the
        /// terminator as 26 UTF-8 bytes, preceded by the Int32 26.
        /// </summary>
        private static readonly string RemoteFrameBufferServiceId = "gtf::service::framebuffer";

        [ImportingConstructor]
        public RemoteFrameBufferServiceClient(
            IConnectionService connectionService,
            IClient client,
            IBinaryFormatProvider binaryFormatProvider,
            IExceptionHandler exceptionHandler,
            IFrameBufferMessageDecoder messageDecoder,
            IScreenshotSavingUtility screenshotSavingUtility,
            IModelService modelService)
        {
            _client = client;
            _connectionService = connectionService;
            _binaryFormatProvider = binaryFormatProvider;
            _exceptionHandler = exceptionHandler;
            _frameBufferMessageDecoder = messageDecoder;
            _screenshotSavingUtility = screenshotSavingUtility;
            _modelService = modelService;
        }

        public async Task CaptureScreenshot(int sceneId, string imagePath, CancellationToken token)
        {
            try
            {
                // If the token is cancelled, the client is disconnected; a token that is already
                // cancelled runs this callback at once.
                token.Register(() => _client.Disconnect());
                await ConnectToRemoteFrameBufferService(token);
                // Subscribed only after the handshake succeeds; removing an event handler that was
                // never added does nothing, so the finally block works even when connecting fails.
                _screenshotSavingUtility.SendMessage += this.OnMessageReceived;
                await ReceiveAndSaveScreenshot(sceneId, imagePath, token);
            }
            catch (TaskCanceledException)
            {
                // Cancellation from the inner steps is rethrown as is, so it is not wrapped as a
                // capture failure.
                throw;
            }
            catch (System.Exception e)
            {
                // Any failure that arrives after cancellation is reported as cancellation rather
                // than as a capture error, including errors from stream calls made after the
                // registered disconnect.
                if (token.IsCancellationRequested)
                {
                    throw new TaskCanceledException();
                }
                throw new ScreenshotCaptureException(e.Message, e);
            }
            finally
            {
                // Runs on success, failure and cancellation alike, closing the client and removing
                // the forwarded handler.
                Disconnect();
            }
        }

        /// <summary>
        /// Handshake: connect, send the identifier with its length, then read one Int32 reply; the
        /// reply value is discarded, so the call only waits for the service's answer. On failure it
        /// reports and rethrows the original exception, which CaptureScreenshot then wraps.
        /// </summary>
        private async Task ConnectToRemoteFrameBufferService(CancellationToken token)
        {
            try
            {
                await _client.ConnectAsync(new ConnectionHost
                {
                    Name = _connectionService.HostName,
                    PortNumber = _connectionService.Port
                });

                using (var binaryWriter = _binaryFormatProvider.GetWriter(_client.GetStream()))
                using (var binaryReader = _binaryFormatProvider.GetReader(_client.GetStream()))
                {
                    var bArray = Encoding.UTF8.GetBytes(RemoteFrameBufferServiceId + "\0");
                    binaryWriter.Write(bArray.Length);
                    binaryWriter.Write(bArray);
                    //check if the service acknowledged the designated favor
                    binaryReader.ReadRawInt32();
                }
            }
            catch (System.Exception ex)
            {
                if (token.IsCancellationRequested)
                {
                    throw new TaskCanceledException();
                }
                // The user-facing text is raised before the exception is reported and rethrown.
                RaiseMessage("Failed to connect to the service");
                _exceptionHandler.Report(ex);
                throw;
            }
        }

        /// <summary>
        /// The count of state machines sets how many frames ReceiveScreenshots tries to read.
        /// </summary>
        private int GetStateMachineCount()
        {
            return this._modelService.Model.Statemachines.Count();
        }

        public void Disconnect()
        {
            this._screenshotSavingUtility.SendMessage -= this.OnMessageReceived;
            _client.Disconnect();
        }

        /// <summary>
        /// StartNew with the token means a token cancelled before the task starts yields a
        /// cancelled task, and awaiting it throws TaskCanceledException.
        /// </summary>
        private async Task ReceiveAndSaveScreenshot(int sceneId, string imagePath, CancellationToken token)
        {
            var receiveScreenshotTask = Task.Factory.StartNew(() =>
            {
                var statemachineCount = GetStateMachineCount();

                using (var binaryWriter = _binaryFormatProvider.GetWriter(_client.GetStream()))
                {
                    binaryWriter.Write(ACTIVATE_LIVESCENE);
                }

                // ToList forces the lazy ReceiveScreenshots iterator to read every frame here;
                // without it, the deactivate byte would be written before any frame was read.
                var receivedFrames = ReceiveScreenshots(token, statemachineCount).Where(x => x != null).ToList();

                using (var binaryWriter = _binaryFormatProvider.GetWriter(_client.GetStream()))
                {
                    binaryWriter.Write(DEACTIVATE_LIVESCENE);
                }

                if (token.IsCancellationRequested)
                {
                    throw new TaskCanceledException();
                }

                // The first match wins: with frames for scenes 3, 5, 5 and sceneId 5, the first
                // scene-5 frame is saved.
                var desiredFrame = receivedFrames.FirstOrDefault(x => x.ImageInfo.SceneId == sceneId);
                // A missing scene is only reported as a message, and the task then completes
                // normally without an exception.
                if (desiredFrame == null)
                {
                    RaiseMessage(string.Format("SceneID {0} not found in received frames!", sceneId));
                    return;
                }

                if (_screenshotSavingUtility.SaveScreenshotFromBitmapSource(desiredFrame.ScreenshotBitmap, imagePath))
                {
                    RaiseMessage(string.Format("Screenshot saved in {0}", imagePath));
                }
                else
                {
                    RaiseMessage(string.Format("Screenshot saving failed in: {0} - SceneId is: {1}", imagePath, sceneId));
                }
            }, token);

            await receiveScreenshotTask;
        }

        /// <summary>
        /// Forwards the saving utility's messages unchanged to this class's subscribers.
        /// </summary>
        private void OnMessageReceived(object sender, ScreenshotLogEventArgs message)
        {
            SendMessage.Raise(sender, message);
        }

        private void RaiseMessage(string message)
        {
            SendMessage.Raise(this, new ScreenshotLogEventArgs(message));
        }

        /// <summary>
        /// Lazy iterator that reads up to statemachineCount frames from one reader. Each frame is
        /// decoded as a header, then a bitmap, then widget info whose result is discarded. A frame
        /// missing its header or bitmap is skipped but still uses up one loop pass, so fewer
        /// results than the count can be returned; a count of 0 reads nothing.
        /// </summary>
        private IEnumerable<ScreenshotResult> ReceiveScreenshots(CancellationToken token, int statemachineCount)
        {
            using (var receiver = _binaryFormatProvider.GetReader(_client.GetStream()))
            {
                for (var i = 0; i < statemachineCount; i++)
                {
                    // Cancellation is checked before each frame, so it takes effect between
                    // frames.
                    if (token.IsCancellationRequested)
                    {
                        throw new TaskCanceledException();
                    }

                    FrameBufferMessage frameBufferMessage = null;
                    BitmapSource bitmapSource = null;
                    try
                    {
                        frameBufferMessage = _frameBufferMessageDecoder.DecodeFrameBufferMessage(receiver);
                        bitmapSource = _frameBufferMessageDecoder.DecodeBitmapSource(receiver, frameBufferMessage);
                        _frameBufferMessageDecoder.DecodeWidgetInfo(receiver);
                    }
                    catch (System.Exception e)
                    {
                        if (token.IsCancellationRequested)
                        {
                            throw new TaskCanceledException();
                        }
                        // A decode error is reported and rethrown, which ends the enumeration and
                        // makes the caller's ToList throw.
                        RaiseMessage("Exception during screenshot capture, see log file.");
                        _exceptionHandler.Report(e);
                        throw;
                    }

                    if (frameBufferMessage == null || bitmapSource == null)
                    {
                        continue;
                    }

                    yield return new ScreenshotResult
                    {
                        ImageInfo = frameBufferMessage,
                        ScreenshotBitmap = bitmapSource
                    };
                }
            }
        }
    }

    /// <summary>
    /// Pairs a decoded frame header, which holds the scene id, with its bitmap.
    /// </summary>
    class ScreenshotResult
    {
        public FrameBufferMessage ImageInfo { get; set; }
        public BitmapSource ScreenshotBitmap { get; set; }
    }

    /// <summary>
    /// Event arguments for logging messages.
    /// </summary>
    public class ScreenshotLogEventArgs : EventArgs
    {
        public string Message { get; private set; }

        /// <summary>
        /// Constructor with event parameters.
        /// </summary>
        /// <param name="message">
        /// The log message.
        /// </param>
        public ScreenshotLogEventArgs(string message)
        {
            Message = message;
        }
    }
}
