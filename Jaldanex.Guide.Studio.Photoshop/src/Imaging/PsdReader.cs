/*
 * Gives the importer one entry point for both steps of reading a .psd file: Read delegates parsing
 * to PsdFileReader, and ReadLayerImage hands a layer, the stream and the document's colour mode
 * and depth to the layer image creator.
 */
using System.ComponentModel.Composition;
using System.IO;
using System.Windows.Media.Imaging;
using Jaldanex.Guide.Studio.Photoshop.Readers;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Imaging
{
    /// <summary>
    /// Reads a .psd file (<see cref="PsdFileReader"/>) and the image of one of its layers.
    /// </summary>
    [Export(typeof(IPsdReader))]
    internal class PsdReader : IPsdReader
    {
        private readonly PsdFileReader _fileReader;
        private readonly ILayerImageCreator _layerImageCreator;

        [ImportingConstructor]
        public PsdReader(PsdFileReader fileReader, ILayerImageCreator layerImageCreator)
        {
            _fileReader = fileReader;
            _layerImageCreator = layerImageCreator;
        }

        public PsdFile Read(Stream stream, IPsdImportLogger importLogger)
        {
            return _fileReader.Read(stream, importLogger);
        }

        /// <summary>
        /// Returns null for a layer with no area, as the image creator does.
        /// </summary>
        public BitmapSource ReadLayerImage(PsdLayer layer, Stream stream, ColorMode colorMode, short bitDepth)
        {
            return _layerImageCreator.CreateImage(stream, layer, colorMode, bitDepth);
        }
    }
}
