/*
 * Saves a PSD bitmap layer as a PNG file and is exported through MEF as the IImageWriter. The
 * layer rectangle is clipped to its Bounds, that region of the surface is copied into a Bgra32
 * bitmap with the given DPI, and the injected file service creates the folder and the file the
 * encoder writes into.
 */
namespace Jaldanex.Guide.Studio.PsdPlugin
{
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Windows.Media.Imaging;
    using PhotoShop.PsdFile.Compat;
    using Utilities;
    
    [Export(typeof(IImageWriter))]
    internal class PngImageWriter : IImageWriter
    {
        private readonly IFileService _fileService;
        
        [ImportingConstructor]
        public PngImageWriter(IFileService fileService)
        {
            this._fileService = fileService;
        }
        
        public bool Save(string file, BitmapLayer layer, double dpiX, double dpiY)
        {
            BitmapEncoder bitmapEncoder = this.EncodeLayer(layer, dpiX, dpiY);
            if (bitmapEncoder == null)
            {
                return false;
            }
            
            this.SaveLayer(bitmapEncoder, file);
            return true;
        }
        
        private BitmapEncoder EncodeLayer(BitmapLayer layer, double dpiX, double dpiY)
        {
            var layerBounds = CalculateLayerBounds(layer);
            var bitmapBounds = new System.Windows.Int32Rect(0, 0, layerBounds.Width, layerBounds.Height);
            // A layer wholly outside Bounds intersects to an empty rectangle, so Save returns
            // false and writes nothing.
            if (layerBounds.IsEmpty)
            {
                return null;
            }
            
            var surface = layer.Surface;
            var bitmap = new WriteableBitmap(bitmapBounds.Width, bitmapBounds.Height, dpiX, dpiY, System.Windows.Media.PixelFormats.Bgra32, null);
            bitmap.Lock();
            // Copies the clipped source region to the bitmap origin; for example, layer
            // (10,10,50,50) within bounds (0,0,40,40) gives source (10,10,30,30) and a 30x30
            // image.
            bitmap.WritePixels(layerBounds, surface.Data, surface.Size, surface.Stride, 0, 0);
            bitmap.AddDirtyRect(bitmapBounds);
            bitmap.Unlock();
            return new PngBitmapEncoder { Frames = { BitmapFrame.Create(bitmap) } };
        }
        
        private void SaveLayer(BitmapEncoder encoder, string file)
        {
            var dirName = Path.GetDirectoryName(file);
            // The parent directory is created first so the new file stream can be opened in it.
            this._fileService.CreateDirectory(dirName);
            using (var write = this._fileService.CreateNewFileStream(file))
            {
                encoder.Save(write);
            }            
        }
        
        private static System.Windows.Int32Rect CalculateLayerBounds(BitmapLayer layer)
        {
            var documentBounds = layer.Bounds;
            var layerBounds = layer.PsdLayer.Rect;
            layerBounds.Intersect(documentBounds);
            return layerBounds.ToInt32Rect();
        }
    }
}
