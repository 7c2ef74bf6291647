/*
 * Contract for saving a bitmap image to a file path, reporting success.
 */
using System.Windows.Media.Imaging;

namespace Jaldanex.Guide.Studio.Photoshop.PsdPlugin
{
    internal interface IImageWriter
    {
        bool Save(string file, BitmapSource source);
    }
}
