namespace Jaldanex.Guide.Monitor.Scripting.MonitorContext
{
    using System;
    using System.Threading.Tasks;

    using Jaldanex.Guide.Monitor.Scripting.Exceptions;
    using Jaldanex.Guide.Monitor.Scripting.Output;
    using Jaldanex.Guide.Monitor.Service.ScreenshotService;
    using Jaldanex.Guide.Monitor.Utilities;

    /// <summary>
    /// This class presents functions to capture screenshots
    /// </summary>
    internal class ScreenshotContext : IScreenshotContext
    {
        private readonly IScriptLogger _scriptLogger;

        private readonly IScreenshotService _screenshotService;

        private readonly IScreenshotSavingUtility _screenshotSavingUtility;

        /// <summary>
        /// local cancelation token source
        /// </summary>
        private readonly System.Threading.CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Constructor for ScreenshotContext.
        /// </summary>
        /// <param name="tokenSource">Cancelation token source.</param>
        /// <param name="scriptLogger">Provides access to the script logging functionality.</param>
        /// <param name="screenshotService">The screenshot service.</param>
        /// <param name="screenshotSavingUtility">The screenshot saving utiltiy <see cref="IScreenshotSavingUtility"/>.</param>
        public ScreenshotContext(
            System.Threading.CancellationTokenSource tokenSource,
            IScriptLogger scriptLogger,
            IScreenshotService screenshotService,
            IScreenshotSavingUtility screenshotSavingUtility)
        {
            this._cancellationTokenSource = tokenSource;
            this._scriptLogger = scriptLogger;
            this._screenshotService = screenshotService;
            this._screenshotSavingUtility = screenshotSavingUtility;
        }

        /// <summary>
        /// Captures a screenshot of current client
        /// </summary>
        /// <param name="sceneId">Scene id.</param>
        /// <param name="imagePath">ImagePath.</param>
        /// <returns>A task.</returns>
        public async Task CaptureScreenshot(uint sceneId, string imagePath)
        {
            try
            {
                this._cancellationTokenSource.Token.ThrowIfCancellationRequested();
                var screenshot = await this._screenshotService.GetScreenshotAsync(sceneId);
                this._screenshotSavingUtility.SaveScreenshotFromBitmapSource(screenshot.BitmapSource, imagePath);
                this._scriptLogger.LogInfo($"Screenshot for sceneId [{sceneId}] saved in '{imagePath}'");
            }
            catch (Service.Exceptions.ScreenshotCaptureException exception)
            {
                throw new ScriptExecutionException(exception.Message, exception);
            }
            catch (Service.Exceptions.ScreenshotSavingException exception)
            {
                throw new ScriptExecutionException(exception.Message, exception);
            }
        }
    }
}
