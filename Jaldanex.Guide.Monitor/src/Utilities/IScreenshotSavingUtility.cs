using System.Windows.Media.Imaging;

namespace Jaldanex.Guide.Monitor.Utilities
{
    /// <summary>
    /// Handles saving a <see cref="BitmapSource"/> to a image file.
    /// </summary>
    public interface IScreenshotSavingUtility
    {
        void SaveScreenshotFromBitmapSource(BitmapSource bitmap, string imagePath);
    }
}
