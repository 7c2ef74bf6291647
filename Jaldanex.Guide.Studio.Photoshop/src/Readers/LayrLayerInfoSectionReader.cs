/*
 * Handles the additional-info keys "Layr", "Lr16" and "Lr32" by handing the stream to the layer
 * information reader. The layer records nested in such a block are then parsed the same way as the
 * main layer section.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    [Export(typeof(IAdditionalLayerInfoSectionReader))]
    internal class LayrLayerInfoSectionReader : IAdditionalLayerInfoSectionReader
    {
        /// <summary>
        /// Lazy delays resolving IPsdLayerInfoReader until the first ReadLayerInfo call, so
        /// building this reader does not require that instance.
        /// </summary>
        private readonly System.Lazy<IPsdLayerInfoReader> _layerInfoReader;

        private IEnumerable<string> SupportedLayers
        {
            get { return new[] { "Layr", "Lr16", "Lr32" }; }
        }

        [ImportingConstructor]
        public LayrLayerInfoSectionReader(System.Lazy<IPsdLayerInfoReader> layerInfoReader)
        {
            _layerInfoReader = layerInfoReader;
        }

        public bool CanRead(string key)
        {
            // The match is exact and case-sensitive against the three keys. The array is rebuilt
            // on each call.
            return SupportedLayers.Contains(key);
        }

        public void ReadLayerInfo(IPsdDescriptorBinaryReader binaryReader, PsdFile psdFile, PsdLayer psdLayer, IPsdImportLogger importLogger)
        {
            IPsdLayerInfoReader layerInfoReader = _layerInfoReader.Value;
            // The underlying stream and binary reader are passed on, not the descriptor wrapper.
            // The caller seeks to the block end afterwards, whatever this call consumes.
            layerInfoReader.ReadLayerInformation(binaryReader.BaseStream, psdFile, importLogger, binaryReader.BaseReader);
        }
    }
}
