using System.ComponentModel.Composition;
using System.IO;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    /// <summary>
    /// Reads the sections of a .psd file in their order: header, colour mode data, image resources,
    /// layer and mask information, merged image data. The WPF-free half of the <see cref="IPsdReader"/>.
    /// </summary>
    [Export]
    internal class PsdFileReader
    {
        private readonly IPsdHeaderReader _headerReader;
        private readonly IPsdSkipSectionReader _skipSectionReader;
        private readonly IPsdLayerInfoReader _layerInfoReader;
        private readonly IPsdImageDataReader _imageDataReader;

        [ImportingConstructor]
        public PsdFileReader(IPsdHeaderReader headerReader, IPsdSkipSectionReader skipSectionReader,
            IPsdLayerInfoReader layerInfoReader, IPsdImageDataReader imageDataReader)
        {
            _headerReader = headerReader;
            _skipSectionReader = skipSectionReader;
            _layerInfoReader = layerInfoReader;
            _imageDataReader = imageDataReader;
        }

        /// <summary>
        /// Stops after the header when it logged an error (unsupported depth or colour mode).
        /// </summary>
        public PsdFile Read(Stream stream, IPsdImportLogger importLogger)
        {
            var psdFile = new PsdFile();

            _headerReader.Read(stream, psdFile, importLogger);
            if (importLogger.Status == PsdImportStatus.Failed)
            {
                return psdFile;
            }

            _skipSectionReader.Read(stream, psdFile, importLogger);
            _skipSectionReader.Read(stream, psdFile, importLogger);
            _layerInfoReader.Read(stream, psdFile, importLogger);
            _imageDataReader.Read(stream, psdFile, importLogger);

            return psdFile;
        }
    }
}
