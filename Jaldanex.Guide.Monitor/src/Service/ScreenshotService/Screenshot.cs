/*
 * Data holder for one captured screenshot: scene id, timestamp and image.
 */
using System.Windows.Media.Imaging;

namespace Jaldanex.Guide.Monitor.Service.ScreenshotService
{
    internal class Screenshot : IScreenshot
    {
        public uint SceneId { get; set; }
        public BitmapSource BitmapSource { get; set; }
        public uint TimeStamp { get; set; }
    }
}
