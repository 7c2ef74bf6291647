/*
 * Contract for saving a bitmap layer to a file at the given DPI.
 */
namespace Jaldanex.Guide.Studio.PsdPlugin
{
    using PhotoShop.PsdFile.Compat;

    interface IImageWriter
    {
        bool Save(string file, BitmapLayer layer, double dpiX, double dpiY);
    }
}
