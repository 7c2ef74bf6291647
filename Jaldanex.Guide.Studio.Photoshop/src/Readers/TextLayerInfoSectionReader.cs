/*
 * Handles the TySh additional layer info block and marks the layer as a text layer. The reader
 * skips fixed header fields and reads the transformation and a descriptor. From these it fills the
 * layer's font details from the descriptor's text engine node, its bounds from the transformed box
 * bounds, and its text. The injected descriptor reader and decoders handle the descriptor's own
 * field layout.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using Jaldanex.Guide.Studio.Photoshop.EngineData.Parser;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    [Export(typeof(IAdditionalLayerInfoSectionReader))]
    internal class TextLayerInfoSectionReader : IAdditionalLayerInfoSectionReader
    {
        private const string TEXT_LAYER_TYPE_KEY = "TySh";

        private readonly IDescriptorReader _descriptorReader;
        private readonly IDescriptorDecoder _descriptorDecoder;
        private readonly IEngineDataDecoder _engineDataDecoder;

        [ImportingConstructor]
        public TextLayerInfoSectionReader(IDescriptorReader descriptorReader, 
            IDescriptorDecoder descriptorDecoder, 
            IEngineDataDecoder engineDataDecoder)
        {
            _descriptorReader = descriptorReader;
            _descriptorDecoder = descriptorDecoder;
            _engineDataDecoder = engineDataDecoder;
        }

        public bool CanRead(string key)
        {
            // Exact, case-sensitive match on the four-character key.
            return TEXT_LAYER_TYPE_KEY.Equals(key);
        }
#pragma warning disable S1172 // Unused method parameters should be removed
        public void ReadLayerInfo(IPsdDescriptorBinaryReader binaryReader, PsdFile psdFile, 
            PsdLayer psdLayer, IPsdImportLogger importLogger)
#pragma warning restore S1172 // Unused method parameters should be removed
        {
            ReadTypeToolInfo(binaryReader, psdLayer);
            // Set after reading, so a failure inside ReadTypeToolInfo leaves the layer type
            // unchanged.
            psdLayer.LayerType = LayerType.TextLayer;
        }

        private void ReadTypeToolInfo(IPsdDescriptorBinaryReader descriptorBinaryReader, PsdLayer psdLayer) 
        {
            var baseStream = descriptorBinaryReader.BaseStream;
            // The skips consume fixed-width fields that this reader does not keep: 2 bytes before
            // the transformation, then 2 and 4 bytes after it, which puts the stream at the
            // descriptor.
            SkipBytes(baseStream, 2);

            Transformation transformation = descriptorBinaryReader.ReadTransformation();

            SkipBytes(baseStream, 2);
            SkipBytes(baseStream, 4);

            Descriptor textDescriptor = _descriptorReader.Read(descriptorBinaryReader);
            SetFontInformation(textDescriptor, psdLayer);
            // Overwrites the rectangle taken from the layer record with the transformed text box,
            // unless that box is empty.
            SetLayerRectangle(psdLayer, textDescriptor, transformation);

            psdLayer.Text = _descriptorDecoder.GetText(textDescriptor);
            psdLayer.Transformation = transformation;
        }

        private void SetFontInformation(Descriptor textDescriptor, PsdLayer psdLayer)
        {
            // Font size, family and fill color all come from this one engine node; "FillColor" and
            // "StrokeColor" are the key names passed to the decoder.
            Value textEngineNode = _descriptorDecoder.GetTextEngineNode(textDescriptor);
            psdLayer.FontSize = _engineDataDecoder.GetFontSize(textEngineNode);
            psdLayer.FontFamily = _engineDataDecoder.GetFontFamily(textEngineNode);
            psdLayer.FillColor = _engineDataDecoder.GetColor(textEngineNode, "FillColor");
            psdLayer.HasStrokeColor = false;
            if (psdLayer.HasStrokeColor)
            {
                psdLayer.StrokeColor = _engineDataDecoder.GetColor(textEngineNode, "StrokeColor");
            }
        }

        private void SetLayerRectangle(PsdLayer psdLayer, Descriptor descriptor, Transformation transformation)
        {
            DescriptorRectangle boxBounds = _descriptorDecoder.GetBounds(descriptor);

            if (boxBounds.IsEmpty())
                return;
            Rectangle rectangle = boxBounds.Transform(transformation);

            psdLayer.Rectangle = rectangle;
        }

        private static void SkipBytes(System.IO.Stream baseStream, long length)
        {
            baseStream.Seek(length, System.IO.SeekOrigin.Current);
        }
    }
}
