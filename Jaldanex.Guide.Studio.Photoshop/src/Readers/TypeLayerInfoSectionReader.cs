/*
 * Sets a layer's type from an lsct or lsdk block by reading one integer and casting it to
 * LayerType.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    [Export(typeof(IAdditionalLayerInfoSectionReader))]
    internal class TypeLayerInfoSectionReader : IAdditionalLayerInfoSectionReader
    {
        private const string LAYER_TYPE_KEY = "lsct";
        private const string NESTED_SECTION_DIVIDER = "lsdk";

        public bool CanRead(string key)
        {
            return LAYER_TYPE_KEY.Equals(key) || NESTED_SECTION_DIVIDER.Equals(key);
        }
#pragma warning disable S1172 // Unused method parameters should be removed
        public void ReadLayerInfo(IPsdDescriptorBinaryReader binaryReader, PsdFile psdFile, 
            PsdLayer psdLayer, IPsdImportLogger importLogger)
#pragma warning restore S1172 // Unused method parameters should be removed
        {
            // The cast does no range check, so an integer with no matching LayerType member is
            // stored as it is.
            int rawTypeValue = binaryReader.ReadInt();
            psdLayer.LayerType = (LayerType)rawTypeValue;

        }
    }
}
