/*
 * Recognises vmsk and vsms vector mask blocks without decoding them; reading one only logs a
 * warning naming the layer.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    [Export(typeof(IAdditionalLayerInfoSectionReader))]
    internal class VectorMaskLayerInfoSectionReader : IAdditionalLayerInfoSectionReader
    {
        private const string VECTOR_MASK_VMSK_KEY = "vmsk";
        private const string VECTOR_MASK_VSMS_KEY = "vsms";
        private const string VECTOR_MASK_WARNING_LOG_MESSAGE =
            "Layer {0} contains not supported vector masks. The exported image may differ from original. " +
            "To ensure correct appearance, convert the vector mask to a layer mask.";

        public bool CanRead(string key)
        {
            return VECTOR_MASK_VMSK_KEY.Equals(key) || VECTOR_MASK_VSMS_KEY.Equals(key);
        }

        public void ReadLayerInfo(IPsdDescriptorBinaryReader binaryReader, PsdFile psdFile, 
            PsdLayer psdLayer, IPsdImportLogger importLogger)
        {
            // No bytes are read from binaryReader here; the layer name fills the {0} placeholder
            // of the warning.
            importLogger.LogWarning(string.Format(VECTOR_MASK_WARNING_LOG_MESSAGE, psdLayer.Name));
        }
    }
}
