/*
 * Handles the additional layer info block keyed luni, which holds the layer name as a Unicode
 * string. CanRead selects it by exact key, and ReadLayerInfo overwrites the layer's Name with that
 * string.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    [Export(typeof(IAdditionalLayerInfoSectionReader))]
    internal class NameLayerInfoSectionReader : IAdditionalLayerInfoSectionReader
    {
        private const string NAME_LAYER_TYPE_KEY = "luni";

        public bool CanRead(string key)
        {
            return Equals(NAME_LAYER_TYPE_KEY, key);
        }

        public void ReadLayerInfo(IPsdDescriptorBinaryReader binaryReader, PsdFile psdFile, PsdLayer psdLayer, IPsdImportLogger importLogger)
        {
            psdLayer.Name = binaryReader.ReadUnicode();
        }
    }
}
