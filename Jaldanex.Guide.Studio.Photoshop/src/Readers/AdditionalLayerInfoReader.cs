/*
 * Reads one additional-layer-info block from a PSD stream: a four-character signature, a
 * four-character key and an Int32 length, followed by that many bytes of data. The data is passed
 * to the first imported section reader whose CanRead accepts the key. Both public methods then
 * seek to the end the length declares, so the next block starts at the right place whether the
 * section reader read all, some or none of the data. The padding variant also skips alignment
 * bytes after the block.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    [Export(typeof(IAdditionalLayerInfoReader))]
    internal class AdditionalLayerInfoReader : IAdditionalLayerInfoReader
    {
        /// <summary>
        /// One of only two signatures IsValidAdditionalInfoSignature accepts. "8B64" is the other,
        /// and any other signature throws InvalidLayerRecordException.
        /// </summary>
        private const string BIM_SIGNATURE = "8BIM";

        /// <summary>
        /// Holds every exported IAdditionalLayerInfoSectionReader supplied through ImportMany. It
        /// is searched in order, so if two readers accept the same key, the earlier one in the
        /// sequence wins.
        /// </summary>
        private readonly IEnumerable<IAdditionalLayerInfoSectionReader> _layerInfoReaders;

        [ImportingConstructor]
        public AdditionalLayerInfoReader([ImportMany] IEnumerable<IAdditionalLayerInfoSectionReader> layerInfoReaders)
        {
            _layerInfoReaders = layerInfoReaders;
        }

        public void ReadAdditionalLayerInfo(IPsdBinaryReader binaryReader, PsdFile psdFile, PsdLayer psdLayer, IPsdImportLogger importLogger)
        {
            // These three reads must come in this order because they consume the block header from
            // the stream. A bad signature throws before the key or length is read.
            ReadAdditionalInfoSignature(binaryReader);
            string key = ReadAdditionalInfoKey(binaryReader);
            int lengthOfAdditionalInfo = ReadLengthOfAdditionalInfo(binaryReader);

            // The start is taken after the length field, so the end the length declares is
            // measured from the first data byte. For example, start 100 and length 24 give an end
            // of 124.
            long startPosition = binaryReader.BaseStream.Position;
            long endOfAdditionalInfo = startPosition + lengthOfAdditionalInfo;

            // If no section reader accepts the key, nothing is read here and the seek below skips
            // the whole block.
            IAdditionalLayerInfoSectionReader toRead = _layerInfoReaders.FirstOrDefault(r => r.CanRead(key));

            if (toRead != null)
            {
                // The section reader gets a descriptor reader that wraps the same binary reader,
                // so what it consumes moves the shared stream position.
                toRead.ReadLayerInfo(new PsdDescriptorBinaryReader(binaryReader), psdFile, psdLayer, importLogger);
            }

            // Seeking to the declared end corrects any over-read or under-read by the section
            // reader, and skips data that has no reader.
            binaryReader.BaseStream.Seek(endOfAdditionalInfo, SeekOrigin.Begin);
        }

        public void ReadAdditionalLayerInfoWithPadding(IPsdBinaryReader binaryReader, PsdFile psdFile, PsdLayer psdLayer, IPsdImportLogger importLogger)
        {
            ReadAdditionalInfoSignature(binaryReader);
            string key = ReadAdditionalInfoKey(binaryReader);
            int lengthOfAdditionalInfo = ReadLengthOfAdditionalInfo(binaryReader);

            long startPosition = binaryReader.BaseStream.Position;
            long endOfAdditionalInfo = startPosition + lengthOfAdditionalInfo;

            IAdditionalLayerInfoSectionReader toRead = _layerInfoReaders.FirstOrDefault(r => r.CanRead(key));

            if (toRead != null)
            {
                toRead.ReadLayerInfo(new PsdDescriptorBinaryReader(binaryReader), psdFile, psdLayer, importLogger);
            }

            binaryReader.BaseStream.Seek(endOfAdditionalInfo, SeekOrigin.Begin);
            // This is the only difference from ReadAdditionalLayerInfo: SkipPadding is called with
            // the block's data start and 4 after the seek.
            binaryReader.SkipPadding(startPosition, 4);
        }

        private static void ReadAdditionalInfoSignature(IPsdBinaryReader binaryReader)
        {
            string signature = binaryReader.ReadString(4);
            if (!IsValidAdditionalInfoSignature(signature))
            {
                throw new InvalidLayerRecordException("Wrong additional info signature.");
            }
        }

        private static bool IsValidAdditionalInfoSignature(string signature)
        {
            return signature.Equals(BIM_SIGNATURE) || signature.Equals("8B64");
        }

        private string ReadAdditionalInfoKey(IPsdBinaryReader binaryReader)
        {
            return binaryReader.ReadString(4);
        }

        private int ReadLengthOfAdditionalInfo(IPsdBinaryReader binaryReader)
        {
            return binaryReader.ReadInt32();
        }
    }
}
