using System.Windows.Media.Imaging;

namespace Jaldanex.Guide.Monitor.Service.ScreenshotService
{
    public interface IScreenshot
    {
        /// <summary>
        /// This represents the ID of the scene for which the <see cref="IScreenshot"/> was generated.
        /// </summary>
        uint SceneId { get; }

        /// <summary>
        /// This is the timestamp of the <see cref="IScreenshot"/>.
        /// </summary>
        uint TimeStamp { get; }

        /// <summary>
        /// This is a <see cref="BitmapSource"/> of the scene for which the <see cref="IScreenshot"/> was generated.
        /// This object is disposable.
        /// </summary>
        BitmapSource BitmapSource { get; }
    }
}
