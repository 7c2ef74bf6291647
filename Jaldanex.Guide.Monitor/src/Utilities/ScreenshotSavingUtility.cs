/*
 * Writes a BitmapSource to a file as a single-frame PNG. The injected file service creates the
 * stream, and the injected exception handler reports failures. Any failure other than
 * ScreenshotSavingException is reported once and rethrown as a ScreenshotSavingException with the
 * same message, so callers need to catch only that type.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;
using Jaldanex.Guide.ExceptionHandler;
using Jaldanex.Guide.Monitor.Service.Exceptions;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Monitor.Utilities
{
    [Export(typeof(IScreenshotSavingUtility))]
    internal class ScreenshotSavingUtility : IScreenshotSavingUtility
    {
        private readonly IFileService _fileService;
        private readonly IExceptionHandler _exceptionHandler;

        [ImportingConstructor]
        public ScreenshotSavingUtility(IFileService fileService, IExceptionHandler exceptionHandler)
        {
            _fileService = fileService;
            _exceptionHandler = exceptionHandler;
        }

        /// <summary>
        /// Saves a screenshot at the give path from a BitmapSource.
        /// </summary>
        /// <param name="bitmap">BitmapSource</param>
        /// <param name="imagePath">Save path of the screenshot</param>
        public void SaveScreenshotFromBitmapSource(BitmapSource bitmap, string imagePath)
        {
            try
            {
                // The using block disposes the stream when encoding throws, before the catch
                // clauses run.
                using (var stream = _fileService.CreateNewFileStream(imagePath))
                {
                    BitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(bitmap));
                    encoder.Save(stream);
                }
            }
            catch (ScreenshotSavingException)
            {
                // Already the expected type, so it passes through without being reported again.
                throw;
            }
            catch (Exception ex)
            {
                _exceptionHandler.Report(ex);
                throw new ScreenshotSavingException(ex.Message);
            }
        }
    }
}
