/*
 * Reads the table of RLE row byte counts that precedes RLE-compressed image data, one Int16 per
 * row for each channel, in channel order. For other compression types it reads nothing and returns
 * an empty list.
 */
using System.ComponentModel.Composition;
using System.Collections.Generic;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    [Export(typeof(IRleLengthsReader))]
    internal class RleLengthsReader : IRleLengthsReader
    {
        public IList<RleLength> Read(IPsdBinaryReader binaryReader, PsdFile psdFile, CompressionType compressionType)
        {
            List<RleLength> entryLengths = new List<RleLength>();

            if (compressionType != CompressionType.Rle)
            {
                return entryLengths;
            }

            for (int channel = 0; channel < psdFile.NumberOfChannels; channel++)
            {
                RleLength rleEntryLength = ReadRleLength(binaryReader, psdFile);
                entryLengths.Add(rleEntryLength);
            }

            return entryLengths;
        }

        private RleLength ReadRleLength(IPsdBinaryReader binaryReader, PsdFile psdFile)
        {
            RleLength rleEntryLength = new RleLength();

            // Every channel uses the full file height, so 3 channels of 100 rows read 300 values,
            // or 600 bytes.
            for (int row = 0; row < psdFile.Height; row++)
            {
                // Read the length of each row.
                rleEntryLength.LineLengths.Add(binaryReader.ReadInt16());
            }

            return rleEntryLength;
        }
    }
}
